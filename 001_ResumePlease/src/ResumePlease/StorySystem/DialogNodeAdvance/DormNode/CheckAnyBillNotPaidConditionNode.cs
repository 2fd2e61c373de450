/*
 * Dialog condition node that branches on DormBillContext.CheckAnyBillNotPaid. The bill state is
 * read on every GetCondition call, not cached.
 */
using ResumePlease.DormSystem;
using GardeRen.Core.Singletons;
using GardeRen4unity.DialogSystem;
using XNode;

namespace ResumePlease.StorySystem.DialogNodeAdvance.DormNode
{
    [Node.CreateNodeMenu("宿舍/判断/检查有无没有支付的账单"),Node.NodeWidthAttribute(250)]
    public class CheckAnyBillNotPaidConditionNode : DialogSystemBoolConditionNode
    {
        public override bool GetCondition()
        {
            return SingletonEntity<DormBillContext>.Instance.CheckAnyBillNotPaid();
        }

        private void Reset()
        {
            name = "判断是否有未支付的账单";
        }
    }
}
