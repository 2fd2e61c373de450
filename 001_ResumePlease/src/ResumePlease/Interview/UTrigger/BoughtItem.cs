/*
 * Defines an unlock condition that completes once the dorm reports getting a chosen commodity,
 * plus the component that tracks it at runtime. The component listens for dorm enter and leave
 * events on GameManager. Entering the dorm attaches an item handler to DormCommodityContext, and
 * leaving detaches it. An item event whose id matches completes the condition, and completing
 * removes all of its listeners.
 */
using System;
using ResumePlease.DormSystem;
using ResumePlease.DormSystem.Config.So;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;

namespace ResumePlease.Interview.UTrigger
{
    [GardeRen.UTrigger.UTriggerCondition(path: "宿舍/获得了物品")]
    public class UnlockConditionBoughtItem : GardeRen.UTrigger.UTriggerCondition
    {
        public CommoditySo item;
        public override int MaxProgressCount => 1;

        public override Type ComponentType()
        {
            return typeof(UnlockConditionBoughtItemComponent);
        }

        public override string Label()
        {
            // With no item assigned, the null-conditional yields null and the concatenation still
            // builds a label, just without a name.
            return "获得了" + item?.config.name.Value+ "物品";
        }
    }

    public class UnlockConditionBoughtItemComponent : UTriggerConditionComponent
    {
        public new UnlockConditionBoughtItem Condition => base.Condition as UnlockConditionBoughtItem;
        

        public override void Setup(UTriggerCondition condition)
        {
            GameManager.Instance.Subscribe<Event_DormIn>(DormIn);
            GameManager.Instance.Subscribe<Event_DormOut>(DormOut);
        }

        private void DormOut(Event_DormOut @out)
        {
            // The item handler is detached only if a context instance exists at that moment.
            if (DormCommodityContext.HasInstance())
            {
                DormCommodityContext.Instance.UnSubscribe<Event_DormGotItem>(BoughtItem);
            }
        }

        private void DormIn(Event_DormIn @in)
        {
            DormCommodityContext.Instance.Subscribe<Event_DormGotItem>(BoughtItem);
        }
        
        private void BoughtItem(Event_DormGotItem item)
        {
            // Compares the event's item id with the configured commodity's config id. Any other
            // item is ignored.
            if (item.itemId == Condition.item.config.id)
            {
                Complete();
            }
        }

        public override void Complete()
        {
            base.Complete();
            GameManager.Instance.UnSubscribe<Event_DormIn>(DormIn);
            GameManager.Instance.UnSubscribe<Event_DormOut>(DormOut);
            // The null-conditional skips detaching the item handler when no context instance is
            // returned.
            DormCommodityContext.Instance?.UnSubscribe<Event_DormGotItem>(BoughtItem);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            GameManager.Instance.UnSubscribe<Event_DormIn>(DormIn);
            GameManager.Instance.UnSubscribe<Event_DormOut>(DormOut);
        }
    }
}
