/*
 * Dialog action node that writes its Inspector-chosen mode into GameSaveManager's GameData.
 * CheckHasNeedVerifyConditionNode reads that same field to test for easy mode.
 */
using ResumePlease.DormSystem;
using GardeRen.Core.Singletons;
using GardeRen4unity.DialogSystem;
using XNode;

namespace ResumePlease.StorySystem.DialogNodeAdvance.DormNode
{
    [Node.CreateNodeMenu("宿舍/Action/设置游戏模式"),Node.NodeWidthAttribute(250)]
    public class DormSetGameModeActionNode : DialogSystemActionNode
    {
        public GameModeEnum mode;
        
        private void Reset()
        {
            name = "设置游戏模式";
        }

        public override void DoAction()
        {
            SingletonEntity<GameSaveManager>.Instance.GameData.gameMode = mode;
        }
    }
}
