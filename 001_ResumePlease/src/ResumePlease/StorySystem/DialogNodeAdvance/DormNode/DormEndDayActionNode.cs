/*
 * Dialog action node that completes the running dialog first and then tells DormContext to end the
 * day, so the day-end logic runs with no dialog active. AutoNext is false.
 */
using ResumePlease.DormSystem;
using GardeRen.Core.Singletons;
using GardeRen4unity.DialogSystem;
using XNode;

namespace ResumePlease.StorySystem.DialogNodeAdvance.DormNode
{
    [Node.CreateNodeMenu("宿舍/Action/结束一天"),Node.NodeWidthAttribute(250)]
    public class DormEndDayActionNode : DialogSystemActionNode
    {
        public override bool AutoNext => false;

        private void Reset()
        {
            name = "结束一天";
        }

        public override void DoAction()
        {
            SingletonEntity<DialogSystemManager>.Instance.CompleteDialog();
            SingletonEntity<DormContext>.Instance.EndDay();
        }
    }
}
