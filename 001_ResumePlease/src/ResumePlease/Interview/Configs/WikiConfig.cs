/*
 * Wiki entry config with a localized title and content, a level and an optional commodity,
 * together with the asset wrapper that stores it. The wrapper copies the creation id into the
 * config and uses the bare id as the file name, or an empty name when the id is null.
 */
using GardeRen.ConfigSo;
using UnityEngine;
using GardeRen4unity;
using System;

using GardeRen4unity.Localization;
using ResumePlease.DormSystem.Config.So;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class WikiConfig : BaseConfigSo
    {
        public string id;
        public LocalizationLabel1 title;
        public LocalizationLabel1 content;
        public int level;
        public bool canReceiveItem;
        public CommoditySo commoditySo;

        /// <summary>
        /// The new modifier hides the base class's enable member; IsEnable reads this field.
        /// </summary>
        public new bool enable = true;

        public string GetID()
        {
            return id;
        }

        public bool IsEnable()
        {
            return enable;
        }
    }

    [CreateAssetMenu(fileName = "Wiki", menuName = "ResumePlease/Wiki")]
    public class WikiSo : GameScriptableObject
    {
        public WikiConfig config;
        public override BaseConfigSo Config => config;

        public override Type ConfigType => config.GetType();

        public override void OnCreated(string id)
        {
            base.OnCreated(id);
            config.id = id;
        }

        public override string GetFileName(string id)
        {
            return id ?? "";
        }


    }
}
