/*
 * Tracks the player's owned commodities in the dorm and builds the daily shop list. DormContext
 * creates this singleton, passes in the saved DormCommoditySaveData through Setup, and then calls
 * NewDay, UpdateDay and EndDay as days advance. Setup must run first, because most members read
 * saveData.storage. Buying spends money and then calls GotCommodity, which updates storage and
 * applies the config's side effects: BI changes, CTRL and BGM unlocks, a purchase prefab, a mail
 * event or UTrigger, achievements and a published Event_DormGotItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ResumePlease.DormSystem.Config;
using ResumePlease.DormSystem.Tutorials;
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;
using GardeRen4unity.DialogSystem;
using DialogSystemManager = GardeRen4unity.DialogSystem.DialogSystemManager;

namespace ResumePlease.DormSystem
{
    /// <summary>
    /// One shop entry for the current day. config is the commodity's config, and count is how many
    /// the shop still offers. blackMarket is true when the config's purchase method is BlackMarket.
    /// </summary>
    public class DormShopItemModel
    {
        public string id;
        public CommodityConfig config;
        public int count;

        public bool blackMarket => config.purchaseMethod ==
                                   CommodityConfig.PurchaseMethod.BlackMarket;
    }
    
    
    public class DormCommodityContext : SingletonEntity<DormCommodityContext>
    {
        public DormCommoditySaveData saveData;
        /// <summary>
        /// Rebuilt from scratch by UpdateDayShopItemModels and null until that first runs, so
        /// HasNewCommodity depends on it having been called.
        /// </summary>
        public List<DormShopItemModel> dormShopItemModels;

        public void Setup(DormCommoditySaveData commoditySaveData)
        {
            saveData = commoditySaveData;
        }

        /// <summary>
        /// Returns configs of stored commodities whose type is Skin and whose skinType matches. The
        /// config is looked up once to filter and again to project, and stored ids with no config
        /// are dropped by the filter.
        /// </summary>
        public List<CommodityConfig> GetSkinStorageCommdities(CommoditySkinType skinType)
        {
            return saveData.storage
                .Where(commodity =>
                {
                    if (GetCommdityConfig(commodity.id, out var config))
                    {
                        return config.type == Config.Commodity.CommodityType.Skin && config.skinType == skinType;
                    }

                    return false;
                })
                .Select(item =>
                {
                    GetCommdityConfig(item.id, out var itemConfig);
                    return itemConfig;
                })
                .ToList();
        }

        /// <summary>
        /// True while a stored commodity is still on display in the dorm. A commodity that is not
        /// in storage, or that has no config, counts as not shown.
        /// </summary>
        public bool CommodityOnShow(string id)
        {
            var currentDay = DormContext.Instance.currentDay;
            var commodity = saveData.storage.Find((commodity =>
            {
                return commodity is not null && commodity.id == id;
            }));
            if (commodity == null) return false;
            var shopStartDay = commodity.buyDay;
            if (GetCommdityConfig(id, out var config))
            {
                // An inDormDay of -1 keeps the item shown indefinitely. Otherwise it shows while
                // buyDay + inDormDay > currentDay. For example, an item bought on day 4 with
                // inDormDay 3 shows on days 4 to 6 and is hidden from day 7.
                if (config.inDormDay != -1)
                {
                    return !(config.inDormDay + shopStartDay <= currentDay);
                }

                return true;
            }

            Debug.LogWarning($"商品配置文件不存在，id:{id}");
            return false;
        }

        private static bool GetCommdityConfig(string id, out CommodityConfig commodityConfig)
        {
            return GameConfigManager.Instance.commodityDict.TryGetValue(id, out commodityConfig);
        }

        public bool StorageHasCommodity(string id)
        {
            return saveData.storage.Any((commodity) => commodity.id == id);
        }

        /// <summary>
        /// Succeeds only when money covers the full price, and on failure nothing changes. On
        /// success the shop entry's count drops by one but never goes below zero.
        /// </summary>
        public bool BuyCommodity(DormShopItemModel dormShopItemModel)
        {
            if (DormContext.Instance.CanCostMoney(dormShopItemModel.config.price))
            {
                DormContext.Instance.CostMoney(dormShopItemModel.config.price);
                GotCommodity(dormShopItemModel.id);
                dormShopItemModel.count = Math.Max(0, dormShopItemModel.count - 1);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds one unit of the commodity to storage and applies all of its acquisition effects.
        /// UpdateDay passes showTip false for items delivered from readyGotList.
        /// </summary>
        public void GotCommodity(string id, bool showTip = true)
        {
            var commodity = saveData.storage.FirstOrDefault((commodity => commodity.id == id));
            if (commodity != null)
            {
                // Acquiring an owned item again resets buyDay, which restarts the display window
                // that CommodityOnShow measures.
                commodity.count++;
                commodity.buyDay = DormContext.Instance.currentDay;
            }
            else
            {
                saveData.storage.Add(new CommodityModel()
                {
                    id = id,
                    count = 1,
                    buyDay = DormContext.Instance.currentDay
                });
            }

            GetCommdityConfig(id, out var config);
            // RecoverBI(x) calls AddBI(-x), so the recover types lower BI by recoverBI.
            // OnceTimeAddBI passes -addBI and raises it: addBI 3 gives RecoverBI(-3), then
            // AddBI(3). LongTimeRecoverBI applies once here and again on each new day through
            // NewDay while the item is shown.
            switch (config.recoverBIType)
            {
                case CommodityConfig.RecoverBIType.LongTimeRecoverBI:
                case CommodityConfig.RecoverBIType.OnceTimeRecoverBI:
                    DormContext.Instance.RecoverBI(config.recoverBI);
                    break;
                case CommodityConfig.RecoverBIType.OnceTimeAddBI:
                    DormContext.Instance.RecoverBI(-config.addBI);
                    break;
                case CommodityConfig.RecoverBIType.NONE:
                    break;
            }

            if (config.unlockCtrl)
            {
                GameSaveManager.Instance.GameData.unlockCTRLs.Add((int)config.ctrlType);
            }

            if (config.showPurchasePrefab && config.purchasePrefab != null)
            {
                // The prefab is parented under the topmost UI panel's transform.
                GameObject.Instantiate(config.purchasePrefab, GameUIManager.Instance.GetTopmostPanel().transform);
            }

            ProcessStorageCommodityUnlock(config);

            // Without UTrigger, the config's triggerEvent id is added to mailActiveEventIds at
            // most once, and empty ids are skipped. With UTrigger, the linked trigger is completed
            // instead.
            if (!config.useUtrigger)
            {
                var mailActiveEventIds = GameSaveManager.Instance.GameData.mailActiveEventIds;
                if (!string.IsNullOrEmpty(config.triggerEvent) && !mailActiveEventIds.Contains(config.triggerEvent))
                {
                    mailActiveEventIds.Add(config.triggerEvent);
                }
            }
            else
            {
                if (config.trigger != null)
                {
                    UTriggerManager.Instance.CompleteUTrigger(config.trigger.config, false);
                }
            }

            // hideTip overrides the caller, so a config can suppress the tip even for a shop
            // purchase.
            if (config.hideTip)
                showTip = false;

            if (config.achievement != null)
                VallaLio.GameService.achievement.UnlockAchievement(config.achievement.config
                    .GetAchievementBase());


            // Runs on every acquisition, whatever the item, using the fixed key "Achievement_1011"
            // in achievementDict.
            VallaLio.GameService.achievement.UnlockAchievement(
                GameConfigManager.Instance.achievementDict["Achievement_1011"].GetAchievementBase());



            // Published after all state changes, so listeners see the updated storage.
            Publish(new Event_DormGotItem()
            {
                itemId = id,
                showTip = showTip
            });
        }

        /// <summary>
        /// DormContext calls this only on the first UpdateDay of a new day. It applies recoverBI
        /// for each LongTimeRecoverBI item still on show and skips stored ids that have no config.
        /// </summary>
        public void NewDay(int currentDay)
        {
            ForEachShowingCommodities((item) =>
            {
                GetCommdityConfig(item.id, out var config);
                if (config == null)
                    return;
                if (config.recoverBIType == CommodityConfig.RecoverBIType.LongTimeRecoverBI)
                {
                    DormContext.Instance.RecoverBI(config.recoverBI);
                }
            });
        }

        /// <summary>
        /// Runs on every dorm UpdateDay. Pending ids are delivered first, so their storage entries
        /// exist before the shop list and the BGM unlocks are rebuilt.
        /// </summary>
        public void UpdateDay(int currentDay)
        {
            if (saveData.readyGotList.Count > 0)
            {
                foreach (var id in saveData.readyGotList)
                {
                    GotCommodity(id, false);
                }

                // Cleared after the loop rather than inside it, because a List cannot be modified
                // while a foreach walks it.
                saveData.readyGotList.Clear();
            }

            UpdateDayShopItemModels();
            ProcessStorageCommodityUnlocks();
        }

        /// <summary>
        /// Adds the config's bgmTagEnum, as an int, to the dorm or interview unlock list chosen by
        /// bgmUnlockType, each at most once. Configs without unlockBgm change nothing.
        /// </summary>
        private void ProcessStorageCommodityUnlock(CommodityConfig config)
        {
            if (config.unlockBgm)
            {
                switch (config.bgmUnlockType)
                {
                    case CommodityConfig.BGMSceneType.Dorm:
                        if (GameSaveManager.Instance.GameData.unlockDormBGMs.Contains((int)config.bgmTagEnum))
                            break;
                        GameSaveManager.Instance.GameData.unlockDormBGMs.Add((int)config.bgmTagEnum);
                        break;
                    case CommodityConfig.BGMSceneType.Interview:
                        if (!GameSaveManager.Instance.GameData.unlockInterviewBGMs.Contains((int)config.bgmTagEnum))
                        {
                            GameSaveManager.Instance.GameData.unlockInterviewBGMs.Add((int)config.bgmTagEnum);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reapplies the BGM unlock of every stored commodity each day, keeping the unlock lists in
        /// step with storage.
        /// </summary>
        private void ProcessStorageCommodityUnlocks()
        {
            foreach (var commodityModel in saveData.storage)
            {
                ProcessStorageCommodityUnlock(commodityModel.Config);
            }
        }

        /// <summary>
        /// Has no body. DormContext.EndDay still calls it alongside the mail and bill contexts.
        /// </summary>
        public void EndDay(int currentDay)
        {
        }

        /// <summary>
        /// Rebuilds the shop list from every commodity config. It skips configs with purchase
        /// method NONE and configs whose startDay is still in the future.
        /// </summary>
        public void UpdateDayShopItemModels()
        {
            var currentDay = DormContext.Instance.currentDay;
            dormShopItemModels = new List<DormShopItemModel>();
            ForEachAllCommodityConfig((item) =>
            {
                if (item.purchaseMethod == CommodityConfig.PurchaseMethod.NONE)
                    return;
                if (currentDay >= item.startDay)
                {
                    // An item gated by verifiedCommodity appears only once that commodity's id is
                    // in saveData.verifieds, which VerifyCommodity fills.
                    if (item.verifiedCommodity != null && !saveData.verifieds.Contains(item.verifiedCommodity.config.GetID()))
                        return;
                    DormShopItemModel model = new DormShopItemModel();
                    model.id = item.id;
                    model.config = item;
                    // onceBought items are offered once: count is 1 until the id is in storage,
                    // then 0. Other items restart at their limit on every rebuild, so counts
                    // bought down are restored daily and after each verification.
                    if (item.onceBought)
                    {
                        model.count = StorageHasCommodity(item.id) ? 0 : 1;
                    }
                    else
                    {
                        model.count = item.limit;
                    }

                    dormShopItemModels.Add(model);
                }
            });
            // Sort by order
            dormShopItemModels = dormShopItemModels.OrderBy(item => item.config.order).ToList();
        }

        /// <summary>
        /// True when a Shop entry's startDay equals today, meaning it is first offered today.
        /// Black-market entries are not counted.
        /// </summary>
        public bool HasNewCommodity()
        {
            foreach (var item in dormShopItemModels)
            {
                if (item.config.purchaseMethod == CommodityConfig.PurchaseMethod.Shop
                    && item.config.startDay == DormContext.Instance.currentDay)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Marks the stored commodity verified, records its id, and rebuilds the shop list at once
        /// so that gated items appear. It then returns the config's verifyGraph and throws when the
        /// id is not in storage.
        /// </summary>
        public DialogSystemNodeGraph VerifyCommodity(string id)
        {
            var commodity = saveData.storage.FirstOrDefault((item) => item.id == id);
            if (commodity != null)
            {
                commodity.verified = true;
                saveData.verifieds.Add(id);
                UpdateDayShopItemModels();

                return GameConfigManager.Instance.commodityDict[id].verifyGraph;
            }
            else
            {
                throw new System.Exception($"商品{id}不存在，无法验证");
            }
        }

        /// <summary>
        /// Counts stored commodities whose config needs verification and that are not yet verified.
        /// The dictionary indexer is used, so each stored id must have a config entry.
        /// </summary>
        public int GetNeedVerifyCount()
        {
            return saveData.storage.Count((item) =>
                GameConfigManager.Instance.commodityDict[item.id].needVerify && !item.verified);
        }

        /// <summary>
        /// Configs that do not need verification always pass. The others pass only when the
        /// commodity is owned and marked verified.
        /// </summary>
        public bool CheckCommodityVerify(CommodityConfig config)
        {
            if (config.needVerify)
            {
                var storageCommodity = saveData.storage.FirstOrDefault((item) => item.id == config.id);
                return storageCommodity != null && storageCommodity.verified;
            }

            return true;
        }

        public void ForEachNotVerified(Action<CommodityModel> action)
        {
            foreach (var item in saveData.storage)
            {
                if (GameConfigManager.Instance.commodityDict[item.id].needVerify && !item.verified)
                {
                    action?.Invoke(item);
                }
            }
        }

        /// <summary>
        /// Used by NewDay. Each stored item is filtered through CommodityOnShow, which searches
        /// storage for the id again.
        /// </summary>
        public void ForEachShowingCommodities(Action<CommodityModel> action)
        {
            foreach (var item in saveData.storage)
            {
                if (CommodityOnShow(item.id))
                {
                    action?.Invoke(item);
                }
            }
        }

        public void ForEachAllCommodityConfig(Action<CommodityConfig> action)
        {
            foreach (var item in GameConfigManager.Instance.commodityList)
            {
                action?.Invoke(item);
            }
        }

        public void ForEachInStorageCommodity(Action<CommodityModel> action)
        {
            foreach (var item in saveData.storage)
            {
                action?.Invoke(item);
            }
        }
    }
}
