/*
 * Defines the editor-authored data for a payable item and the ScriptableObject asset that wraps
 * it. The asset's creation hook stamps the asset name into the config id, and its file name is the
 * id prefixed with Bill_. GetID and IsEnable expose the id and the enable flag, which defaults to
 * true.
 */
using System;
using System.Collections.Generic;
using GardeRen.ConfigSo;
using GardeRen4unity.Localization;
using Sirenix.OdinInspector;
using UnityEngine;
using GardeRen4unity;

namespace ResumePlease.DormSystem
{
    [Serializable]
    public class ItemToPayConfig : BaseConfigSo
    {
        public string id;

        public LocalizationLabel name;
        //description
        public LocalizationLabel description;

        //支付后效果Id
        public List<string> afterPayEffectName;

        //延期效果id
        public List<string> afterDelayEffectName;

        public Sprite thumbnail;
        
        /// <summary>
        /// 延期每天涨价
        /// </summary>
        public int delayUpPricePerDay;

        public int bill;
        
        public int amount;
        //类型
        public ItemToPayType type;

        //每日刷新
        public bool isDailyRefresh = false;

        public string GetID()
        {
            return id;
        }

        public bool IsEnable()
        {
            return enable;
        }

        public bool enable = true;
    }
    
    [Serializable]
    [CreateAssetMenu(fileName = "ItemToPay", menuName = "ResumePlease/ItemToPayConfig")]
    public class ItemToPaySo : GameScriptableObject
    {
        public const string Group = "ItemToPay";

        [VerticalGroup("$name")]
        [HideLabel]
        public ItemToPayConfig config;
        
        public override BaseConfigSo Config => config;
        public override Type ConfigType => config.GetType();
        
        /// <summary>
        /// Called with the asset's name; copying it into config.id keeps the id equal to the asset
        /// name at creation.
        /// </summary>
        public override void OnCreated(string name)
        {
            config.id = name;
        }

        public override string GetFileName(string id)
        {
            // Example: id Rent01 gives the file name Bill_Rent01.
            return "Bill_" + id;
        }
    }
}
