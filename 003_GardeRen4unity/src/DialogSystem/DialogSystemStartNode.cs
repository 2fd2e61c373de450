/*
 * Entry node of a dialog graph; it has only an output port, which the manager follows for the
 * first step after StartDialog.
 */
using XNode;

namespace GardeRen4unity.DialogSystem
{
    [NodeWidth(250)]
    [CreateNodeMenu("Core/对话开始节点")]
    public class DialogSystemStartNode : DialogSystemNode
    {
        [Output(typeConstraint = TypeConstraint.Strict)]public Empty next;
        
        void Reset()
        {
            name = "对话开始节点";
        }
        public override object GetValue(NodePort port)
        {
            return null;
        }
    }
}
