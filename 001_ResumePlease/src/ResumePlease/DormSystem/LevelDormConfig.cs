/*
 * Holds per-day dorm level settings authored in the editor and wraps them in a ScriptableObject
 * asset. The settings are forum items, weather, the next-day dialog graph, the day number and four
 * optional activity-end triggers. The asset's creation hook writes its name into config.id, and
 * its file name is the id prefixed with LevelDorm_. The four illegalActivityEnd trigger fields
 * appear in the inspector only while checkIllegalActivityEnd is set.
 */
using System;
using System.Collections.Generic;
using GardeRen.ConfigSo;
using GardeRen4unity.Configs;
using GardeRen4unity.DialogSystem;
using Sirenix.OdinInspector;
using UnityEngine;
using GardeRen4unity;
namespace ResumePlease.DormSystem
{
    [Serializable]
    public class LevelDormConfig : BaseConfigSo
    {
        public string id;

        public List<ForumItemSo> forumItems;

        public Weather weather;

        //根据当前定位的城市情况调整
        public bool cityWeahter;
        
        public DialogSystemNodeGraph nextDayDialog;
        
        public int day;

        /// <summary>
        /// Besides its own value, this flag controls only the inspector visibility of the four
        /// trigger fields below; hidden fields keep whatever values they hold.
        /// </summary>
        public bool checkIllegalActivityEnd;
        [ShowIf("checkIllegalActivityEnd")]
        [LabelText("非法占地活动结束检查")]
        public UTriggerSo illegalActivityEnd1;
        [ShowIf("checkIllegalActivityEnd")]
        [LabelText("随地涂画活动结束检查")]
        public UTriggerSo illegalActivityEnd2;
        [ShowIf("checkIllegalActivityEnd")]
        [LabelText("门口堆积物品活动结束检查")]
        public UTriggerSo illegalActivityEnd3;
        [ShowIf("checkIllegalActivityEnd")]
        [LabelText("偷电行踪活动结束检查")]
        public UTriggerSo illegalActivityEnd4;

        /// <summary>
        /// Pairs a trigger asset with the expected result of its check; shouldHave defaults to
        /// true.
        /// </summary>
        [Serializable]
        public class UTriggerCheckModel
        {
            public UTriggerSo triggerConfig;
            public bool shouldHave = true;
        }
        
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
    
    [CreateAssetMenu(fileName = "LevelDorm", menuName = "ResumePlease/LevelDormConfig")]
    public class LevelDormSo : GameScriptableObject
    {
        public const string Group = "LevelDorm";

        [VerticalGroup("$name")]
        [HideLabel]
        public LevelDormConfig config;
        
        public override BaseConfigSo Config => config;
        public override Type ConfigType => config.GetType();
        /// <summary>
        /// Called with the asset's name, which becomes the config id.
        /// </summary>
        public override void OnCreated(string name)
        {
            config.id = name;
        }

        public override string GetFileName(string id)
        {
            // Example: id 3 yields the file name LevelDorm_3.
            return "LevelDorm_" + id;
        }
    }
}
