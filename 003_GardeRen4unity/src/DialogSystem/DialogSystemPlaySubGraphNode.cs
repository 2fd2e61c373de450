/*
 * Splices another dialog graph into the flow when entered. It takes this node's next neighbour,
 * gives this node a fresh nextDynamic port and the neighbour a fresh lastDynamic port. Each
 * sub-graph node whose next leads to the sub-graph's end node is linked to the neighbour's
 * lastDynamic port, and each node that follows the sub-graph's start node is linked from this
 * node's nextDynamic port. The manager's Next then follows nextDynamic into the sub-graph, and its
 * final nodes lead back out to the neighbour.
 */
using System;
using GardeRen.Core.Singletons;
using XNode;

namespace GardeRen4unity.DialogSystem
{
    [NodeWidth(250)]
    [CreateNodeMenu("Core/播放子对话")]
    public class DialogSystemPlaySubGraphNode : DialogSystemNode
    {
        [Input(typeConstraint = TypeConstraint.Strict)]public Empty last;

        [Input] public DialogSystemNodeGraph subGraph;

        [Output(typeConstraint = TypeConstraint.Strict)]public Empty next;

        void Reset()
        {
            name = "子对话节点";
        }
        
        
        
        public override object GetValue(NodePort port)
        {
            return null;
        }

        public override void OnEnter()
        {
            base.OnEnter();

            // The sub-graph comes from the field when set, otherwise from whatever is connected to
            // the subGraph input port.
            var subGraphs = subGraph ??  GetInputValue<DialogSystemNodeGraph>("subGraph");

            var node =GetOutputPort("next").Connection.node as DialogSystemNode;
            
            if (node == null)
            {
                throw new Exception("没有连接next端口");
            }
            
            var nextport= AddTempDynamicNext();
            var lastPort = node.AddTempDynamicLast();

            nextport.ClearConnections();
            lastPort.ClearConnections();
            
            if (node is DialogSystemNode dialogSystemNode)
            {
                subGraphs.GetStartEndNode(out var startNode, out var endNode);

                

                foreach (var n in subGraphs.nodes)
                {
                    if (n is DialogSystemNode dialogNode)
                    {
                        if (dialogNode==null)
                        {
                            continue;
                        }

                        var nextNodePort = dialogNode.GetNextNodePort();
                        var lastNodePort = dialogNode.GetLastNodePort();

                        

                        // Such a node now advances to this node's successor, so the sub-graph's
                        // end node itself is never entered.
                        if (nextNodePort!=null&&nextNodePort.IsConnected&& nextNodePort.Connection.node  == endNode)
                        {
                            dialogNode.AddTempDynamicNext().Connect(lastPort);
                        }if (lastNodePort!=null && lastNodePort.IsConnected && lastNodePort.Connection.node == startNode)
                        {
                            // This node becomes an entry point; if several nodes follow the start
                            // node, Next follows the first link on nextDynamic.
                            dialogNode.AddTempDynamicLast().Connect(nextport);
                        }
                            
                        
                        
                     }
                }


                // Runs inside the manager's own Next, so the sub-graph's first node is entered and
                // announced before the outer call fires enterNodeCallback for this node.
                SingletonEntity<DialogSystemManager>.Instance.Next();
            }
            else
            {
                throw new Exception("next端口连接的不是DialogSystemNode");
            }

        }
    }
}
