/*
 * Dialog action node that calls GameSaveManager.CoverCurrentSolt, writing over the current save
 * slot when the dialog reaches it.
 */
using GardeRen.Core.Singletons;
using GardeRen4unity.DialogSystem;
using XNode;

namespace ResumePlease.DormSystem
{
    [Node.CreateNodeMenu("宿舍/自动保存"),Node.NodeWidthAttribute(300)]
    public class SaveGameDataActionNode : DialogSystemActionNode
    {
        private void Reset()
        {
            name = "自动保存";
        }

        public override void DoAction()
        {
            SingletonEntity<GameSaveManager>.Instance.CoverCurrentSolt();
        }
    }
}
