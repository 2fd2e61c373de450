using XNode;

namespace GardeRen4unity.DialogSystem
{
    public abstract class DialogSystemConditionNode : DialogSystemNode
    {
        public Empty last;
        public override object GetValue(NodePort port) => null;
        public abstract NodePort GetPassPort();
    }
}
