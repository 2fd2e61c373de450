/*
 * Dialog action node that completes the running dialog, then loads DormScene. Closing all UI
 * panels waits for the scene-load callback, so panels stay up until the load finishes. AutoNext is
 * overridden to false.
 */
using ResumePlease.DormSystem;
using GardeRen.Core.Singletons;
using GardeRen4unity;
using GardeRen4unity.DialogSystem;
using XNode;

namespace ResumePlease.StorySystem.DialogNode
{
    [Node.CreateNodeMenu("A02/回到宿舍"), Node.NodeWidthAttribute(300)]
    public class A02BackToDormActionNode : DialogSystemActionNode
    {
        public override bool AutoNext => false;

        private void Reset()
        {
            name = "回到宿舍";
        }

        public override void DoAction()
        {
            SingletonEntity<DialogSystemManager>.Instance.CompleteDialog();
            SingletonEntity<GameSceneManager>.Instance.LoadScene("DormScene",loadCompleteCallBack: (() =>
            {
                SingletonEntity<GameUIManager>.Instance.DisposeAllPanel();
            }));
        }
    }
}
