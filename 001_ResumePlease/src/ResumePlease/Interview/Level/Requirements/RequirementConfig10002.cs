/*
 * Serializable config tagged for R10002, holding a list of school assets for that requirement.
 */
using System.Collections.Generic;
using ResumePlease.Interview.Configs;
using UnityEngine;

namespace ResumePlease.Interview.Level.Requirements
{
    [System.Serializable]
    [RequirementConfig(RequirementEnum.R10002)]
    public class RequirementConfig10002 : BaseRequirementConfig
    {
        public List<SchoolSo> schools;
    }
}
