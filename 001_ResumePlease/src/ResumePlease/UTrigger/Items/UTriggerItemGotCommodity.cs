/*
 * Trigger item that grants a commodity when completed. If the dorm commodity context exists, the
 * commodity is granted through it at once; otherwise its id is queued in the save data's ready-got
 * list. The label shows the commodity id, leaving that part empty when no asset is set.
 */
using ResumePlease.DormSystem;
using ResumePlease.DormSystem.Config.So;
using UnityEngine;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;

namespace ResumePlease.UTrigger.Items
{
    [UTriggerItem("宿舍/获得商品")]
    public class UTriggerItemGotCommodity : UTriggerItem
    {
        public CommoditySo commoditySo;

        public override string Label()
        {
            var name = commoditySo?.config.GetID();
            return "获得" + name + "商品";
        }

        public override void OnComplete()
        {
            base.OnComplete();
            if (SingletonEntity<DormCommodityContext>.HasInstance())
            {
                SingletonEntity<DormCommodityContext>.Instance.GotCommodity(commoditySo.config.id, true);
            }
            else
            {
                SingletonEntity<GameSaveManager>.Instance.GameData.commoditySaveData.readyGotList.Add(commoditySo.config.id);
            }
        }
    }
}
