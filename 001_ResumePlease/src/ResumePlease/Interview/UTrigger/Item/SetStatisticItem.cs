/*
 * On completion, calls GameStatisticManager.SetStatistic with the configured statistic type and
 * the value 1; the label shows the type's name.
 */
using ResumePlease.Statistic;
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;

namespace ResumePlease.Interview.UTrigger.Item
{
    [UTriggerItem("记录统计数据", UTriggerItemAttribute.ItemGroup.Init)]
    public class SetStatisticItem : UTriggerItem
    {
        public GameStatisticType type;
        public override string Label()
        {
            return $"记录统计数据{type}";
        }

        public override void OnComplete()
        {
            base.OnComplete();
            SingletonEntity<GameStatisticManager>.Instance.SetStatistic(type,1);
        }
    }
}
