/*
 * Concrete nodes for the dialog graph editor menu. Action nodes unlock achievements, write
 * temporary bool variables or complete triggers. Condition nodes test those variables or trigger
 * completion and branch through trueOut or falseOut. The label node sends one line of dialog to
 * the dialog manager on entry, and the end node finishes the running dialog. Nodes share no state
 * with each other directly, only through the DialogSystemManager and UTriggerManager singletons.
 * Each Reset sets the node's default display name when Unity resets it in the editor.
 */
using System;
using System.Collections.Generic;
using VallaLio;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;
using GardeRen4unity.Configs;
using GardeRen4unity.Localization;
using UnityEngine;
using XNode;

namespace GardeRen4unity.DialogSystem
{
    /// <summary>
    /// Unlocks each listed achievement through the game service; null entries and entries without a
    /// Config are skipped.
    /// </summary>
    [CreateNodeMenu("Core/Action/完成成就")]
    [NodeWidth(300)]
    public class DialogSystemCompleteAchievementActionNode : DialogSystemActionNode
    {
        public List<AchievementSo> values;
        void Reset() {
            name = "完成成就";
        }
        public override void DoAction()
        {
            foreach (var achievementSo in values)
            {
                if (achievementSo!=null&&achievementSo.Config!=null)
                {
                    GameService.achievement.UnlockAchievement(achievementSo.config.GetAchievementBase());
                }
            }
        }
    }

    /// <summary>
    /// Hands its key/value list to the dialog manager as temporary variables, which the bool check
    /// node later reads back.
    /// </summary>
    [CreateNodeMenu("Core/Action/设置布尔值节点")]
    [NodeWidth(300)]
    public class DialogSystemSetBoolValueActionNode : DialogSystemActionNode
    {

        
        [Serializable]
        public class BoolValue
        {
            public string key;
            public bool value;
        }

        public List<BoolValue> values;
        void Reset() {
            name = "设置布尔值节点";
        }
        public override void DoAction()
        {
            SingletonEntity<DialogSystemManager>.Instance.SetTempVars(values);
        }
    }

    [CreateNodeMenu("Core/对话结束节点")]
    [NodeWidth(250)]
    public class DialogSystemEndNode : DialogSystemNode
    {
        [Input(typeConstraint = TypeConstraint.Strict)]public Empty last;

        public override object GetValue(NodePort port)
        {
            return null;
        }

        void Reset() {
            name = "对话结束节点";
        }

        public override void OnEnter()
        {
            base.OnEnter();
            // Completes only while a dialog is running, so entering this node outside a dialog
            // does nothing beyond the base OnEnter.
            if (SingletonEntity<DialogSystemManager>.Instance.InDialoging) {
                SingletonEntity<DialogSystemManager>.Instance.CompleteDialog();
            }
        }
    }


    [CreateNodeMenu("Core/Action/完成事件")]
    [NodeWidth(300)]
    public class DialogSystemCompleteUTriggerActionNode : DialogSystemActionNode
    {
        public List<UTriggerSo> values;

        void Reset()
        {
            name = "完成事件";
        }

        
        public override void DoAction()
        {
            foreach (var utrigger in values)
            {
                // Null or config-less entries are skipped; every other trigger is marked complete
                // through the trigger manager.
                if (utrigger != null && utrigger.Config != null)
                {
                    SingletonEntity<UTriggerManager>.Instance.CompleteUTrigger(utrigger.config, false);
                }
            }
        }
    }

    [CreateNodeMenu("Core/判断/判断bool变量节点")]
    [NodeWidth(300)]
    public class CheckBoolTmpVarDialogSystemConditionNode: DialogSystemBoolConditionNode {
        [Serializable]
        public class BoolValue
        {
            public string key;
            public bool value;
        }

        public CheckType checkType;

        public List<BoolValue> values;

        public enum CheckType
        {
            AllCheck,
            OneCheck
        }

        public override bool GetCondition() {

            // AllCheck: every pair must exist as a bool temp variable with the same value, so a
            // missing key fails and an empty list passes. Example: pairs a=true, b=false against
            // variables a=true, b=true fails at b.
            if (checkType==CheckType.AllCheck)
            {
                foreach (var boolValue in values)
                {
                    if (!SingletonEntity<DialogSystemManager>.Instance.TryGetTempVar<bool>(boolValue.key, out bool b) ||
                        b!=boolValue.value)
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                // OneCheck: the first pair that exists and matches passes, and an empty list
                // fails. With the example above it passes at a.
                foreach (var boolValue in values)
                {
                    if (SingletonEntity<DialogSystemManager>.Instance.TryGetTempVar<bool>(boolValue.key,out bool b) &&
                        b==boolValue.value)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
       
        void Reset()
        {
            name = "判断bool变量节点";
        }
          
        
    }

    [CreateNodeMenu("Core/判断/判断触发器完成条件节点")]
    [NodeWidth(300)]
    public class DialogSystemCheckUTriggerCompleteConditionNode : DialogSystemBoolConditionNode
    {
        public UTriggerSo utrigger;

        public override bool GetCondition()
        {
            // An unset trigger, or one with no Config, counts as not completed.
            return utrigger != null && utrigger.Config != null &&
                   SingletonEntity<UTriggerManager>.Instance.WasCompleted(utrigger.config);
        }

        void Reset()
        {
            name = "判断UTrigger是否完成";
        }
    }

    [CreateNodeMenu("Core/判断/判断多个触发器完成条件节点")]
    [NodeWidth(300)]
    public class DialogSystemCheckUTriggersCompleteConditionNode : DialogSystemBoolConditionNode
    {
        public CheckType checkType;
        public List<UTriggerSo> utriggers;

        public enum CheckType
        {
            AllCheck,
            OneCheck
        }

        public override bool GetCondition()
        {
            // Unlike the bool check, null or config-less entries are skipped instead of failing,
            // so a list made only of such entries passes AllCheck.
            if (checkType == CheckType.AllCheck)
            {
                foreach (var utrigger in utriggers)
                {
                    if (utrigger != null && utrigger.Config != null &&
                        !SingletonEntity<UTriggerManager>.Instance.WasCompleted(utrigger.config))
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                // OneCheck passes on the first completed valid trigger and fails on an empty list
                // or one with no valid entries.
                foreach (var utrigger in utriggers)
                {
                    if (utrigger != null && utrigger.Config != null &&
                        SingletonEntity<UTriggerManager>.Instance.WasCompleted(utrigger.config))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        void Reset()
        {
            name = "判断UTriggers完成状态";
        }
    }
    
    [CreateNodeMenu("Core/对话节点")]
    [NodeWidth(250)]
    public class DialogSystemLabelNode : DialogSystemNode
    {

        public LocalizationLabel1 label;

        /// <summary>
        /// GetCharacter matches this against the index field of the graph's character configs; -1
        /// is the default.
        /// </summary>
        public int characterIndex = -1;

        /// <summary>
        /// Defaults to false and is always copied into the config, so DialogTextConfig's own true
        /// default never applies from this node.
        /// </summary>
        public bool autoNext;

        public bool changeCharacterHeadImage;
        public Sprite headImage;

        /// <summary>
        /// Sent as DialogTextConfig.nextTime.
        /// </summary>
        public float time = 0.5f;

        [Input(typeConstraint = TypeConstraint.Strict)]public Empty last;
        [Output(typeConstraint = TypeConstraint.Strict)]public Empty next;

        /// <summary>
        /// Builds a new config from the node's fields on each call and leaves objParams null; it is
        /// virtual so subclasses can change what is sent.
        /// </summary>
        protected virtual DialogTextConfig GetDialogTextConfig() {
            return new DialogTextConfig()
            {
                characterIndex = characterIndex,
                label = label,
                autoNext = autoNext,
                nextTime = time,
                changeCharacterHeadImage= changeCharacterHeadImage,
                headImage=headImage
            };
        }

        public override object GetValue(NodePort port)
        {
            return null;
        }

        void Reset() {
            name = "对话节点";
        }


        public override void OnEnter()
        {
            base.OnEnter();
            SingletonEntity<DialogSystemManager>.Instance.PlayLabel(GetDialogTextConfig());
        }

        public XDDialogSystemCharacterConfig GetCharacter() {
            // Assumes the owning graph is a DialogSystemNodeGraph; returns null when no character
            // has a matching index.
            return (graph as DialogSystemNodeGraph).characters.Find(item=>item.index==characterIndex);
        }

        public List<XDDialogSystemCharacterConfig> GetCharacters()
        {
            return (graph as DialogSystemNodeGraph).characters;
        }
    }

}
