/*
 * Empty config type tagged for R10001, which needs no settings of its own.
 */
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Configs;
using UnityEngine;

namespace ResumePlease.Interview.Level.Requirements
{
    [System.Serializable]
    [RequirementConfig(RequirementEnum.R10001)]
    public class RequirementConfig10001 : BaseRequirementConfig
    {
    }
}
