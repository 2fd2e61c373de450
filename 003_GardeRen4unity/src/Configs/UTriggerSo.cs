/*
 * Unity asset holding one UTriggerConfig, whose Id is set from the asset name when the asset is
 * created and whose file name is the id itself.
 */
using UnityEngine;
using GardeRen.ConfigSo;
using GardeRen.UTrigger;

namespace GardeRen4unity.Configs
{
    [CreateAssetMenu(fileName = "UTrigger", menuName = "GardeRen/UTrigger")]
    public class UTriggerSo : GameScriptableObject
    {
        public UTriggerConfig config = new UTriggerConfig();

        public override BaseConfigSo Config { get => config; }

        public override void OnCreated(string name)
        {
            config.Id = name;
        }

        public override string GetFileName(string id)
        {
            // A null id gives an empty file name rather than null.
            return id ?? "";
        }
    }
}
