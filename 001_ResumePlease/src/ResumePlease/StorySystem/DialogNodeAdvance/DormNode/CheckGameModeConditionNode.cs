/*
 * Dialog condition node that returns true when DormCommodityContext reports one or more
 * commodities needing verification. The count is read fresh on each call.
 */
using ResumePlease.DormSystem;
using GardeRen.Core.Singletons;
using GardeRen4unity.DialogSystem;
using XNode;

namespace ResumePlease.StorySystem.DialogNodeAdvance.DormNode
{
    [Node.CreateNodeMenu("宿舍/判断/有需要验证的商品"),Node.NodeWidthAttribute(250)]
    public class CheckGameModeConditionNode : DialogSystemBoolConditionNode
    {
        public override bool GetCondition()
        {
            return SingletonEntity<DormCommodityContext>.Instance.GetNeedVerifyCount() > 0;
        }

        private void Reset()
        {
            name = "判断是否有需要验证的商品";
        }
    }
}
