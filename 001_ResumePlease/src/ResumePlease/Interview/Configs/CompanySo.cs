/*
 * Wraps a CompanyConfig in a ScriptableObject asset. When an asset is created with an id,
 * OnCreated copies that id into the config and builds the config's localized name label from the
 * Company group and the same id, then creates its localization. Asset files are named Company_
 * followed by the id.
 */
using System;
using ResumePlease.Interview.Configs;
using GardeRen.ConfigSo;
using GardeRen.Core;
using GardeRen4unity.Localization;
using UnityEngine;
using GardeRen4unity;

namespace ResumePlease.Interview.Configs
{ 
    [CreateAssetMenu(fileName = "Company", menuName = "ResumePlease/CompanyConfig")]
    public class CompanySo: GameScriptableObject
    {
        public const string Group = "Company";

        public CompanyConfig config;
        public override BaseConfigSo Config => config;
        public override Type ConfigType => config.GetType();
        public override void OnCreated(string id)
        {
            config.id = id;
            
            config.name = new((Group), config.id);
            config.name.CreateLocalization();
        }
        public override string GetFileName(string id)
        {
            return $"Company_{id}";
        }
    }
}
