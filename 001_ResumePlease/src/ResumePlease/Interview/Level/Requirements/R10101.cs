/*
 * Tests whether the applicant lists any internship. The check returns true for one or more
 * entries, and the fault empties the list so the check returns false.
 */
using System;
using JetBrains.Annotations;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10101)]
    public class RequirementConfig10101 : BaseRequirementConfig
    {
    }

    [Requirement(RequirementEnum.R10101)]
    public class Requirement10101 : BaseRequirement
    {
        protected RequirementConfig10101 config => rz as RequirementConfig10101;

        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            return CheckCount(character.information);
        }

        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
            
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
            // Nothing needs removing when the list is already empty; with three entries, Clear
            // drops all three and CheckCount then gives false.
            if (!CheckCount(information))
            {
                return;
            }
            information.intern.Clear();
        }

        bool CheckCount(Character.Information information)
        {
            if (information.intern.Count >= 1)
            {
                return true;
            }

            return false;
        }
    }
}
