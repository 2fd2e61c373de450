/*
 * Dialog condition node that returns true only when the saved game data's gameMode is
 * GameModeEnum.Easy. The value is read from GameSaveManager on every call.
 */
using GardeRen.Core.Singletons;
using GardeRen4unity.DialogSystem;
using XNode;

namespace ResumePlease.StorySystem.DialogNodeAdvance.DormNode
{
    [Node.CreateNodeMenu("宿舍/判断/简单模式"),Node.NodeWidthAttribute(250)]
    public class CheckHasNeedVerifyConditionNode : DialogSystemBoolConditionNode
    {
        public override bool GetCondition()
        {
            return SingletonEntity<GameSaveManager>.Instance.GameData.gameMode == GameModeEnum.Easy;
        }

        private void Reset()
        {
            name = "判断是否是简单模式";
        }
    }
}
