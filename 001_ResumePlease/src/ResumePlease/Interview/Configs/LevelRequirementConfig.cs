/*
 * One level requirement: its RequirementEnum type, a localized label, and a BaseRequirementConfig
 * stored with SerializeReference so that a subclass instance keeps its concrete type when
 * serialized.
 */
using System;
using JetBrains.Annotations;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Level.Requirements;
using UnityEngine;
using GardeRen4unity.Configs;
using GardeRen4unity.Localization;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class LevelRequirementConfig
    {
        public Level.Requirements.RequirementEnum requirementType;

        public LocalizationLabel label;

        [SerializeReference]
        public BaseRequirementConfig config;
    }
}
