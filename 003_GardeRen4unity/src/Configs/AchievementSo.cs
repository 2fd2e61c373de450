/*
 * Unity asset that holds one AchievementConfig and hands it to shared config code through the base
 * Config property.
 */
using UnityEngine;
using GardeRen.Achievement;
using GardeRen.ConfigSo;
namespace GardeRen4unity.Configs
{
    [CreateAssetMenu(fileName = "Achievement",menuName = "GardeRen/Achievement")]
    public class AchievementSo : GameScriptableObject
    {
        public AchievementConfig config = new AchievementConfig();

        public override BaseConfigSo Config { get=> config; }
    }
}
