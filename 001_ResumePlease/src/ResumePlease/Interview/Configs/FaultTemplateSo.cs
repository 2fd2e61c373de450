/*
 * Asset wrapper for a FaultTemplateConfig that copies the creation id into the config and names
 * files with an "FT_" prefix, e.g. id "A" gives "FT_A".
 */
using System;
using GardeRen.ConfigSo;
using UnityEngine;
using GardeRen4unity;

namespace ResumePlease.Interview.Configs
{
    [CreateAssetMenu(fileName = "FieldTemplate", menuName = "ResumePlease/FieldTemplate")]
    public class FaultTemplateSo : GameScriptableObject
    {
        public FaultTemplateConfig config;
        public override BaseConfigSo Config => config;

        public override Type ConfigType => config.GetType();

        public override void OnCreated(string id)
        {
            base.OnCreated(id);
            config.id = id;
        }

        public override string GetFileName(string id)
        {
            return "FT_" + id;
        }
    }
}
