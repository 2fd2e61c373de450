/*
 * Dialog action node whose only effect, when the dialog reaches it, is a call to
 * GameUIManager.GetTopmostPanel. It keeps the base AutoNext.
 */
using GardeRen.Core.Singletons;
using GardeRen4unity;
using GardeRen4unity.DialogSystem;
using XNode;

namespace ResumePlease.StorySystem.DialogNode
{
    [Node.CreateNodeMenu("A02/打开电脑"), Node.NodeWidthAttribute(300)]
    public class A02OpenComputerActionNode : DialogSystemActionNode
    {
        private void Reset()
        {
            name = "打开电脑";
        }

        public override void DoAction()
        {
            SingletonEntity<GameUIManager>.Instance.GetTopmostPanel();
        }
    }
}
