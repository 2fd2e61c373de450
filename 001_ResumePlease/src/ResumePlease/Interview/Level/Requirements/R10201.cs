/*
 * Requires the CV to be presented: the check returns false once the CV document is marked without,
 * which is the only change the fault makes. No other CV flag is consulted.
 */
using System;
using JetBrains.Annotations;
using ResumePlease.Interview.Document;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10201)]
    public class RequirementConfig10201 : BaseRequirementConfig
    {
    }

    [Requirement(RequirementEnum.R10201)]
    public class Requirement10201 : BaseRequirement
    {
        protected RequirementConfig10201 config => rz as RequirementConfig10201; 
        
        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            var cvDoc = character.GetDocument<CVDocument>();
            if (cvDoc.without)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Nothing in the information changes, because the fault lives entirely on the CV document.
        /// </summary>
        protected override void DoFaultCharacterInformation(Character.Information information)
        {
        }

        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
            var cvDoc = character.GetDocument<CVDocument>();
            cvDoc.without = true;
        }
    }
}
