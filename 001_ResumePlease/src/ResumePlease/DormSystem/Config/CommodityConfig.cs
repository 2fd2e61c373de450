/*
 * Serializable data for one commodity: its texts, dialogs and icon, type and skin, purchase
 * method, price and limit. It also holds security-check settings, BI recovery settings, optional
 * control and BGM unlock settings, and trigger settings. Its only logic is GetID and IsEnable,
 * which return id and enable.
 */
using ResumePlease.DormSystem.Commodity;
using ResumePlease.DormSystem.Config.So;
using ResumePlease.DormSystem.Config.Commodity;
using System;
using UnityEngine;
using GardeRen.ConfigSo;
using GardeRen4unity;
using GardeRen4unity.Configs;
using GardeRen4unity.DialogSystem;
using GardeRen4unity.Localization;
using Object = UnityEngine.Object;

namespace ResumePlease.DormSystem.Config
{
    [Serializable]
    public class CommodityConfig : BaseConfigSo
    {
        /// <summary>
        /// NONE is the first member, so a newly created config starts with recoverBIType set to
        /// NONE.
        /// </summary>
        public enum RecoverBIType
        {
            NONE,
            LongTimeRecoverBI,
            OnceTimeRecoverBI,
            OnceTimeAddBI,
        }

        /// <summary>
        /// Dorm is the first member, so bgmUnlockType defaults to Dorm.
        /// </summary>
        public enum BGMSceneType
        {
            Dorm,
            Interview
        }
        
        public string id;  // 商品名称(ID)

        public LocalizationLabel1 name;  // 商品名称(ID)

        public LocalizationLabel1 desc;  // 描述
        
        public bool useDialogDesc;
        
        public DialogSystemNodeGraph dialog;

        public LocalizationLabel1 dormDesc;  // 文档显示
        
        public Sprite icon;  // 全局icon
        
        public Commodity.CommodityType type;  // 类型

        public CommoditySkinType skinType;  // 类型

        public bool enable = true;  // 开启

        public bool needVerify; // 需要安检
        
        public DialogSystemNodeGraph verifyGraph; // 需要安检
        

        public RecoverBIType recoverBIType;

        public float recoverBI;
        
        
        public float addBI;
        
        /// <summary>
        /// NONE is likewise the default purchaseMethod of a new config.
        /// </summary>
        public enum PurchaseMethod
        {
            NONE,
            Shop,
            BlackMarket
        }


        public bool unlockCtrl;

        public CTRLType ctrlType;

        public bool unlockBgm;

        public BGMTagEnum bgmTagEnum;

        public BGMSceneType bgmUnlockType;

        public int inDormDay = -1;

        public AchievementSo achievement;

        /// <summary>
        /// Like enable, onceBought and useUtrigger start true, while the other flags start false.
        /// </summary>
        public bool onceBought = true;

        public PurchaseMethod purchaseMethod;

        public int order;
        
        public int startDay; // 消失时间
        
        public CommoditySo verifiedCommodity; // 配合CanVerification使用的属性

        public int price; // 价格

        public int limit; // 购买限制

        public string triggerEvent; // 购买触发可能会做的动作

        public bool useUtrigger = true;
        
        public UTriggerSo trigger; // 统一触发器

        public bool showPurchasePrefab;

        public GameObject purchasePrefab;

        public bool hideTip;
        

        public string GetID()
        {
            return id;
        }

        public bool IsEnable()
        {
            return enable;
        }
    }
}
