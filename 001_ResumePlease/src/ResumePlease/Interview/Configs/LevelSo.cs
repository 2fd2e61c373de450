/*
 * Asset wrapper for a LevelConfig that reports the config's runtime type, stores the creation id
 * in the config and names files "L_" plus the id, e.g. "L_3" for id "3".
 */
using UnityEngine.Events;
using UnityEngine;
using GardeRen4unity;
using GardeRen.ConfigSo;
using System;

namespace ResumePlease.Interview.Configs
{
    [CreateAssetMenu(fileName = "Level", menuName = "ResumePlease/Level")]
    public class LevelSo : GameScriptableObject
    {
        public LevelConfig config;
        public override BaseConfigSo Config => config;

        public override Type ConfigType => config.GetType();


        public override void OnCreated(string id)
        {
            base.OnCreated(id);
            config.id = id;
        }

        public override string GetFileName(string id)
        {
            return "L_" + id;
        }
    }


}
