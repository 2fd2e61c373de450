/*
 * Asset wrapper for an InterviewCharacterConfig. On creation it writes the given id into the
 * config, and it names files "Character_" plus the id; Group names the character group.
 */
using GardeRen.ConfigSo;
using UnityEngine;
using GardeRen4unity;

namespace ResumePlease.Interview.Configs
{
    [CreateAssetMenu(fileName = "Character", menuName = "ResumePlease/InterviewCharacterConfig")]
    public class InterviewCharacterSo : GameScriptableObject
    {
        public const string Group = "Character";

        public InterviewCharacterConfig config;
        public override BaseConfigSo Config => config;

        public override void OnCreated(string id)
        {
            base.OnCreated(id);
            config.id = id;
        }
        public override string GetFileName(string id)
        {
            return "Character_" + id;
        }
    }
}
