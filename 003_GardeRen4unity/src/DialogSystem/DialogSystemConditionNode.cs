/*
 * Base for branching dialog nodes: one strict Empty input and an abstract GetPassPort that chooses
 * the output to follow.
 */
using XNode;

namespace GardeRen4unity.DialogSystem
{
    public abstract class DialogSystemConditionNode : DialogSystemNode
    {
        [Input(typeConstraint = TypeConstraint.Strict)]public Empty last;
        public override object GetValue(NodePort port) => null;
        public abstract NodePort GetPassPort();
    }
}
