/*
 * Fails applicants from a community school who list no internship; every other combination passes.
 * The fault creates that state by switching to a random community school when needed and then
 * clearing all internships.
 */
using System;
using JetBrains.Annotations;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Helpers;
using GardeRen.Utils.Extensions;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10106)]
    public class RequirementConfig10106 : BaseRequirementConfig
    {
    }

    [Requirement(RequirementEnum.R10106)]
    public class Requirement10106 : BaseRequirement
    {
        protected RequirementConfig10106 config => rz as RequirementConfig10106;

        protected override bool DoCheckCharacter(CharacterEntity character)
        {

            if (InformationHelper.IsFromCommunitySchool(character.information.school.GetID()) && character.information.intern.Count == 0)
            {
                return false;
            }

            return true;
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
            // The school is replaced only if it is not already a community school, and the
            // department field is left as it was.
            if (!InformationHelper.IsFromCommunitySchool(information.school.GetID()))
            {
                information.school = InformationHelper.GetRandomCommunitySchool();
            }
            information.intern.Clear();
        }

        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
        }
    }
}
