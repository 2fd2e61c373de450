/*
 * ScriptableObject asset wrapping one BillConfig. It exposes the config and its runtime type, sets
 * the config id to the asset name on creation, and uses the id as file name, or an empty string
 * when the id is null.
 */
using System;
using UnityEngine;
using GardeRen.ConfigSo;
using GardeRen4unity;

namespace ResumePlease.DormSystem.Config.So
{
    [Serializable]
    [CreateAssetMenu( fileName = "BillSo", menuName = "ResumePlease/BillConfig")]
    public class BillSo: GameScriptableObject
    {
        public BillConfig config;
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
