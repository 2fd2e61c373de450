/*
 * Base for every dialog node: it supplies the next and last port lookups that the manager walks,
 * and lets a node be rewired through extra dynamic ports. AddTempDynamicNext and
 * AddTempDynamicLast create or reuse a nextDynamic or lastDynamic port, remove its links and
 * switch the node into dynamic mode. From then on GetNextNodePort and GetLastNodePort prefer that
 * port while it is connected and otherwise fall back to the static next and last ports.
 */
using XNode;
using UnityEngine;
namespace GardeRen4unity.DialogSystem
{
    public abstract class DialogSystemNode : Node
    {
        //xnode不同graph无法创建相同类型的port，会冲突，导致switch tmpvalue属性的时候
        //重新序列化时会出现两个graph的同一个类型的port在桥接时不知道用谁的。
        public override object GetValue(NodePort port) //Empty改为确定的port类，这样能保证graph间的独立确定性
        {
            return null;
        }

        /// <summary>
        /// Called by the manager when the flow reaches this node; empty by default.
        /// </summary>
        public virtual void OnEnter()
        {
            
        }

        public void MoveNext()
        {
            
        }
        
        //临时添加一个动态的port，动态port会执行类似桥分配的逻辑，和unity序列化相关
        const string NextDynamicTmpStr = "nextDynamic";
        const string LastDynamicTmpStr = "lastDynamic";

        //标记是否使用动态端口
        [System.NonSerialized]
        bool _isDynamic;
        
        //本节点的下一个节点
        public virtual NodePort GetNextNodePort()
        {
            // _isDynamic is never reset here, but an unconnected dynamic port still falls back to
            // the static port, so removing its links is enough to restore the normal path.
            if (_isDynamic)
            {
                var nodePort = GetOutputPort(NextDynamicTmpStr);
                if (nodePort != null && nodePort.IsConnected)
                {
                    return nodePort;
                }
            }
            return GetOutputPort("next");
        }
        //本节点的上一个执行节点
        public NodePort GetLastNodePort()
        {
            if (_isDynamic)
            {
                var nodePort = GetInputPort(LastDynamicTmpStr);
                if (nodePort != null && nodePort.IsConnected)
                {
                    return nodePort;
                }
            }
            return GetInputPort("last");
        }

        //添加一个动态last端口
        public NodePort AddTempDynamicLast()
        {
            var nodePort = GetInputPort(LastDynamicTmpStr);
            if (nodePort == null)
            {
                // Created with Multiple connections and no type constraint, so any number of nodes
                // can link into it.
                nodePort = AddDynamicInput(typeof(Empty), ConnectionType.Multiple,TypeConstraint.None,LastDynamicTmpStr);
            }

            // A reused port is emptied so that links from an earlier rewiring do not linger.
            nodePort.ClearConnections();
            
            _isDynamic = true;
            
            return nodePort;
        }
        
        public NodePort AddTempDynamicNext()
        {
            var nodePort = GetOutputPort(NextDynamicTmpStr);
            if (nodePort == null)
            {
                nodePort = AddDynamicOutput(typeof(Empty), ConnectionType.Multiple,TypeConstraint.None,NextDynamicTmpStr);
            }

            nodePort.ClearConnections();
            
            _isDynamic = true;
       
            return nodePort;
        }
        
        /// <summary>
        /// Marker type for flow ports; it carries no data, which fits GetValue returning null.
        /// </summary>
        [System.Serializable]
        public class Empty
        {
        }
    }
}
