/*
 * Empty serializable config for R10406, marked UsedImplicitly so it is not reported as unused.
 */
using System;
using JetBrains.Annotations;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10406)]
    [UsedImplicitly]
    public class RequirementConfig10406 : BaseRequirementConfig
    {
    }
}
