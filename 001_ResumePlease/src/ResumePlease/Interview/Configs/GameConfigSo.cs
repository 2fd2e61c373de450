/*
 * Asset wrapper exposing a GameConfig through the base Config property, with no id or file-name
 * handling of its own.
 */
using GardeRen.ConfigSo;
using GardeRen4unity;
using UnityEngine;

namespace ResumePlease.Interview.Configs
{
    [CreateAssetMenu(fileName = "GameConfig", menuName = "ResumePlease/GameConfig")]
    public class GameConfigSo : GameScriptableObject
    {
        public GameConfig config;
        public override BaseConfigSo Config => config;

    }
}
