/*
 * Dialog label node that fills exactly three text parameters in a fixed order: the day's total
 * count, the added BI, then the current BI from DormContext. Values are passed unformatted, so any
 * number formatting is left to the text.
 */
using ResumePlease.DormSystem;
using GardeRen.Core.Singletons;
using GardeRen4unity.DialogSystem;
using XNode;

namespace ResumePlease.StorySystem.DialogNodeAdvance.DormNode
{
    [Node.CreateNodeMenu("宿舍/角色状态对话节点"),Node.NodeWidthAttribute(250)]
    public class DormPlayerStatLabelNode : DialogSystemLabelNode
    {
        private void Reset()
        {
            name = "角色状态对话节点";
        }

        protected override DialogTextConfig GetDialogTextConfig()
        {
            var config = base.GetDialogTextConfig();
            config.objParams = new object[]
            {
                SingletonEntity<DormContext>.Instance.currentDaySettlementModel.totalCount,
                SingletonEntity<DormContext>.Instance.currentDaySettlementModel.addBi,
                SingletonEntity<DormContext>.Instance.BI
            };
            return config;
        }
    }
}
