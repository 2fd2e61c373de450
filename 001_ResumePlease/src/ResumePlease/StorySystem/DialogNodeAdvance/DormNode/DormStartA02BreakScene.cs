/*
 * Dialog action node that completes the running dialog and then pushes A02SavePanel through
 * GameUIManager, so the panel opens after the dialog has closed. AutoNext is false.
 */
using ResumePlease.DormSystem;
using GardeRen.Core.Singletons;
using GardeRen4unity.DialogSystem;
using XNode;

namespace ResumePlease.StorySystem.DialogNodeAdvance.DormNode
{
    [Node.CreateNodeMenu("宿舍/Action/开始A02BreakScene"),Node.NodeWidthAttribute(250)]
    public class DormStartA02BreakScene : DialogSystemActionNode
    {
        public override bool AutoNext => false;

        private void Reset()
        {
            name = "开始A02BreakScene";
        }

        public override void DoAction()
        {
            SingletonEntity<DialogSystemManager>.Instance.CompleteDialog();
            SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.A02SavePanel);
        }
    }
}
