/*
 * Compares the applicant's school with a single configured school: the check returns true when the
 * IDs match and false otherwise.
 */
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Helpers;
using GardeRen.Utils.Extensions;
using JetBrains.Annotations;

namespace ResumePlease.Interview.Level.Requirements
{
    public class Requirement10006Config : BaseRequirementConfig
    {
        public SchoolSo school;
    }

    [Requirement(RequirementEnum.R10006)]
    public class Requirement10006 : BaseRequirement
    {
        protected Requirement10006Config config => rz as Requirement10006Config;

        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            if (character.information.school.GetID() == config.school.config.GetID())
            {
                return true;
            }

            return false;
        }

        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
        }

        /// <summary>
        /// Acts only when the applicant is at the configured school. It then replaces the school by
        /// calling RandomSchool with a predicate matching the configured ID, and picks a random
        /// department of the returned school so the two stay consistent.
        /// </summary>
        protected override void DoFaultCharacterInformation(Character.Information information)
        {
            if (information.school.GetID() == config.school.config.GetID())
            {
                var school = InformationHelper.RandomSchool(item => item.GetID() == config.school.config.GetID());
                information.school = school;
                information.department = school.departmentConfigs.GetRandomItem();
            }
        }
    }
}
