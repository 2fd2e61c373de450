/*
 * Base for condition nodes that branch on one bool: GetPassPort asks the subclass's GetCondition
 * and returns the trueOut or falseOut port, looked up by those field names.
 */
namespace GardeRen4unity.DialogSystem
{
    public abstract class DialogSystemBoolConditionNode : DialogSystemConditionNode
    {
        [Output(typeConstraint = TypeConstraint.Strict)]public Empty trueOut;
        [Output(typeConstraint = TypeConstraint.Strict)]public Empty falseOut;
        public override object GetValue(XNode.NodePort port) => null;
        public abstract bool GetCondition();
        public override XNode.NodePort GetPassPort()
        {
            if (GetCondition())
            {
                return GetOutputPort("trueOut");
            }
            return GetOutputPort("falseOut");
        }
    }
}
