/*
 * ScriptableObject asset wrapping one CommodityConfig. It exposes the config and its runtime type,
 * copies the asset name into the config id when created, and returns the id as file name, or an
 * empty string for a null id.
 */
using System;
using ResumePlease.DormSystem.Config;
using UnityEngine;
using GardeRen.ConfigSo;
using GardeRen4unity;

namespace ResumePlease.DormSystem.Config.So
{
    [Serializable]
    [CreateAssetMenu( fileName = "CommoditySo", menuName = "ResumePlease/Commodity")]
    public class CommoditySo : GameScriptableObject
    {
        public CommodityConfig config;
        public override BaseConfigSo Config => config;
        public override Type ConfigType => config.GetType();

        public override void OnCreated(string name)
        {
            this.config.id = name;
        }

        public override string GetFileName(string id)
        {
            return id ?? "";
        }
    }
}
