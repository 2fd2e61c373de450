/*
 * Holds one achievement's config data and builds an AchievementBase whose Steam identifier comes
 * from either the custom Steam id or the config Id.
 */
using VallaLio;
using System;

using UnityEngine;
using GardeRen.ConfigSo;

namespace GardeRen.Achievement
{
    [Serializable]
    public class AchievementConfig : GardeRen.ConfigSo.BaseConfigSo
    {
        public string Id;
        public bool enabled = true;
        public bool steamCustom;
        public string steamAchievementId;
        
        public string GetID()
        {
            return Id;
        }

        public bool IsEnable()
        {
            return enabled;
        }

        public AchievementBase GetAchievementBase()
        {
            // With steamCustom false the config Id is reused, so Id "A1" yields identifier "A1";
            // with it true, steamAchievementId is used instead.
            return new AchievementBase()
            {
                steamIdentifier = this.steamCustom ? this.steamAchievementId : GetID()
            };
        }
    }
}
