/*
 * Asset wrapper for a SchoolConfig that names files "School_" plus the id. On creation it stores
 * the id in the config and builds a localized name label keyed by the School group and that id,
 * then creates its localization entry.
 */
using GardeRen.ConfigSo;
using UnityEngine;
using GardeRen4unity.Localization;
using GardeRen4unity;
using System;

namespace ResumePlease.Interview.Configs
{
    [CreateAssetMenu(fileName = "School", menuName = "ResumePlease/SchoolConfig")]
    public class SchoolSo : GameScriptableObject
    {
        public const string Group = "School";
        public SchoolConfig config;
        public override BaseConfigSo Config => config;

        public override Type ConfigType => config.GetType();

        public override void OnCreated(string name)
        {
            config.id = name;
            config.name = new LocalizationLabel(Group, config.id);
            config.name.CreateLocalization();
        }

        public override string GetFileName(string id)
        {
            return "School_" + id;
        }

    }

}
