/*
 * Wraps a ConversationConfig in a ScriptableObject asset. On creation, OnCreated stores the given
 * name as the config's id. Unlike CompanySo, it builds no localization label and does not override
 * GetFileName.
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
    [CreateAssetMenu(fileName = "Conversation", menuName = "ResumePlease/Conversation")]
    public class ConversationSo: GameScriptableObject
    {
        public const string Group = "Conversation";

        public override void OnCreated(string name)
        {
            config.id = name;
            
        }

        public ConversationConfig config;
        public override BaseConfigSo Config => config;
        public override Type ConfigType => config.GetType();
    }
}
