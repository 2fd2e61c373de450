/*
 * Runs one dialog at a time over an xNode graph of DialogSystemNode objects. StartDialog enters
 * the graph's start node, and Next follows each node's next port: it records the node being left
 * in nodeHistory, enters the new node and notifies listeners through the public callback fields.
 * Condition nodes pass straight through to their pass port, and action nodes run their action and
 * continue when AutoNext is set. PlayLabel and PlaySelector forward a line or an option list to
 * the UI callbacks, and an auto-advancing line starts a GameTimer that Update ticks until the
 * dialog moves on. Temporary key/value variables live in _tmpVars and carry over between dialogs
 * unless cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GardeRen;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.Utils;
using XNode;
using GardeRen4unity.Localization;
namespace GardeRen4unity.DialogSystem
{
    public class DialogSystemManager:SingletonEntity<DialogSystemManager>
    {
        /// <summary>
        /// Every callback is optional: each call site uses ?.Invoke, so an unset one is skipped.
        /// </summary>
        public Action<DialogSystemNodeGraph> startDialogCallback;
        public Action<Sprite> changeCharacterHeadImageCallback;
        public Action<DialogSystemNode> enterNodeCallback;
        public Action<int,LocalizationLabel1,object[]> playLabelCallback;
        public Action<List<DialogSystemSelectorOption>> playSelectorCallback;
        public Action dialogCompleteCallback;


        /// <summary>
        /// Dialog variables as key/value pairs; keys stay unique because SetTempVars overwrites an
        /// existing key instead of adding a second entry.
        /// </summary>
        List<TmpVar> _tmpVars=new List<TmpVar>();
        /// <summary>
        /// Nodes already left, in visit order; cleared by StartDialog and appended by Next before
        /// it moves on, so it never includes the current node.
        /// </summary>
        public List<DialogSystemNode> nodeHistory = new List<DialogSystemNode>();
        bool _inDialoging;

        public bool InDialoging => _inDialoging;

        DialogSystemNodeGraph _currentNodeGraph;
        DialogSystemStartNode _startNode;
        DialogSystemNode _currentNode;

        public DialogSystemNodeGraph graph => _currentNodeGraph;

        public DialogSystemNode currentNode => _currentNode;

        /// <summary>
        /// Returns a copy of the list, so callers cannot add or remove entries, though the TmpVar
        /// objects themselves are shared.
        /// </summary>
        public List<TmpVar> TmpVars => new List<TmpVar>(_tmpVars);

        bool _playingLabel;
        /// <summary>
        /// Created only by PlayLabel for lines with autoNext, and dropped when the dialog ends so
        /// Update stops ticking it.
        /// </summary>
        GameTimer _timer;
        DialogTextConfig _playingLabelConfig;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            AddComponent<UpdateComponent>();
        }

        //清除所有的临时值，应该在每个结局都调用一次
        public void ClearVars()
        {
            _tmpVars.Clear();
        }



        /// <summary>
        /// Only one dialog can run, so starting another while one is active throws. Passing
        /// clearTmpVar as false keeps variables set by an earlier dialog readable through
        /// TryGetTempVar.
        /// </summary>
        public void StartDialog(DialogSystemNodeGraph nodeGraph,bool clearTmpVar=true)
        {
            if (_inDialoging)
            {
                throw new Exception($"有{nodeGraph.name}对话进行中");
            }
            _currentNodeGraph = nodeGraph;
            _currentNodeGraph.GetStartEndNode(out _startNode, out var _);
            if (_startNode == null)
            {
                throw new Exception($"没有开始节点");
            }
            // Set only after the start node is found, so a graph without one throws and leaves the
            // manager idle.
            _inDialoging = true;

            if (clearTmpVar)
            {
                _tmpVars.Clear();
            }

            _playingLabel = false;
            _currentNode = _startNode;
            // _currentNode is the start node at this point, so the first Next call records it as
            // the first history entry.
            nodeHistory.Clear();

            _startNode.OnEnter();

            startDialogCallback?.Invoke(nodeGraph);
            enterNodeCallback?.Invoke(_startNode);
            
            // Follows the start node's next port right away; any chain of condition or
            // auto-advancing action nodes runs within this call.
            Next();
        }

        /// <summary>
        /// Does nothing when idle. Unlike CompleteDialog, listeners hear of the end only when
        /// callBack is true, and the current node and history are left as they are.
        /// </summary>
        public void ForceEndDialog(bool callBack=false)
        {
            if (!_inDialoging)
            {
                return;
            }
            _inDialoging = false;
            _timer = null;
            if (callBack)
            {
                dialogCompleteCallback?.Invoke();
            }
            

        }

        /// <summary>
        /// Ends the running dialog and always fires dialogCompleteCallback; when no dialog is
        /// running it only logs an error.
        /// </summary>
        public void CompleteDialog()
        {
            if (!_inDialoging)
            {
                Debug.LogError($"没有对话进行中");
                return;
            }
            _inDialoging = false;
            _timer = null;
            dialogCompleteCallback?.Invoke();
        }

        /// <summary>
        /// Precondition: the current node is a DialogSystemBaseSelectorNode. Unless skipShowLabel
        /// is set, the chosen option's label is played as character index 0 through the
        /// three-argument PlayLabel, which only raises playLabelCallback and starts no timer.
        /// </summary>
        public void SelectOption(int index)
        {
            DialogSystemBaseSelectorNode selector = _currentNode as DialogSystemBaseSelectorNode;
            
            var option = selector.GetOption(index);

            // The selector is told the index before either branch below advances.
            selector.SelectOption(index);
            
            if (option.skipShowLabel)
            {
                Log.Debug($"跳过选项{index}的showlabel");
                Next();
            }
            else
            {
                Log.Debug($"播放选项{index}的showlabel");
                PlayLabel(0,option.label,new object[0]);
            } 
        }

        /// <summary>
        /// Manual advance: ends any label timer first, then moves on just as an automatic advance
        /// would.
        /// </summary>
        public void NextNode()
        {
            _timer?.Finsh(false);
            Next();
        }


        /// <summary>
        /// Advances along the current node's next port, which may be a temporary dynamic port set
        /// up for a sub-dialog.
        /// </summary>
        internal void Next()
        {
            var nodePort = _currentNode.GetNextNodePort(); 

            Next(nodePort);

        }

        /// <summary>
        /// Throws when the port has no link. Connection takes the port's first link, so if there
        /// are several, the first one is followed.
        /// </summary>
        private void Next(NodePort nodePort)
        {
            if (!nodePort.IsConnected)
            {
                throw new Exception("没有连接next");
            }

            DialogSystemNode node = nodePort.Connection.node as DialogSystemNode;

            if (_currentNode != null)
            {
                nodeHistory.Add(_currentNode);
            }
            
            _currentNode = node;
            // OnEnter runs before listeners hear of the node, so UI callbacks see any state the
            // node set up on entry.
            node.OnEnter();
            enterNodeCallback?.Invoke(node);
            
            // Condition nodes do not stop the flow: the pass port they choose is followed
            // recursively.
            if (node is DialogSystemConditionNode conditionNode)
            {
                conditionNode.OnEnter();
                var port = conditionNode.GetPassPort();
                Next(port);
                return;
            }

            // Action nodes run on entry; without AutoNext the dialog stays on them. Any other node
            // type ends the walk here until NextNode, SelectOption or a timer advances it.
            if (node is DialogSystemActionNode actionNode)
            {
                actionNode.DoAction();

                if (actionNode.AutoNext)
                {
                    Next();
                }
            }


        }


        public DialogTextConfig PlayingLabelConfig => _playingLabelConfig;
        //展示播放的label
        internal void PlayLabel(DialogTextConfig config)
        {                     
            // A new line cuts short any timer still running from the previous one.
            if (_timer!=null&&_timer.IsRunning)
            {
                _timer.Finsh(false);
            }
            _playingLabelConfig = config;
            
            if (config.changeCharacterHeadImage)
            {
                changeCharacterHeadImageCallback?.Invoke(config.headImage);
            }
            
            // For example, nextTime 2 ends the timer once about two seconds of summed
            // Time.deltaTime have passed in Update.
            if (config.autoNext)
            {
                _timer = new GameTimer(config.nextTime);
            }

            PlayLabel(config.characterIndex,config.label,config.objParams);
        }

        void PlayLabel(int index,LocalizationLabel1 label1,object[] objParams)
        {
            playLabelCallback?.Invoke(index, label1,objParams);
        }


        //播放选项
        internal void PlaySelector(List<DialogSystemSelectorOption> options)
        {
            playSelectorCallback?.Invoke(options);
            
        }



        public override void Update()
        {
            base.Update();
            // Ticks the label timer by the frame's delta time and passes LabelFinish as the
            // callback to run when it finishes.
            if (_timer!=null && _timer.IsRunning)
            {
                _timer.UpdateAsFinish(Time.deltaTime, LabelFinish); 
            }         
        }

        //label播放完成后，根据配置来自动播放下一个节点。
        void LabelFinish()
        {
            if (_playingLabelConfig.autoNext)
            {
                Next();
            }
        }


        /// <summary>
        /// Upserts each value by key: an existing entry's value is replaced and a new key gets a
        /// new entry, so of two duplicates in one list the later one wins.
        /// </summary>
        internal void SetTempVars(List<DialogSystemSetBoolValueActionNode.BoolValue> values)
        {
            foreach (var value in values)
            {
                var temp = _tmpVars.Find(v => v.key == value.key);
                if (temp==null)
                {
                    temp=new TmpVar() {key=value.key,value=value.value};
                    _tmpVars.Add(temp);
                }
                else
                {
                    temp.value = value.value;
                }
            }
        }

        /// <summary>
        /// Returns false for a missing key or a null value. A value of another type throws
        /// InvalidCastException at the cast; for example, a stored bool read as int.
        /// </summary>
        public bool TryGetTempVar<T>(string key,out T value)
        {
            var temp = _tmpVars.Find(v => v.key == key);
            if ( temp!=null && temp.value!=null)
            {
                value = (T)temp.value;
                return true;
            }
            value = default;
            return false;
        }
        
        /// <summary>
        /// Keys are compared with ==, so lookups are ordinal and case-sensitive.
        /// </summary>
        public class TmpVar
        {
            public string key;
            public object value;
        }
    }
}
