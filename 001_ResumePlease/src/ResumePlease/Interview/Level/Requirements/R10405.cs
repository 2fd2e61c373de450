/*
 * Fails applicants whose information has illegalHeader set, and faults an applicant by setting
 * that flag. No document is involved.
 */
using System;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Document;
using JetBrains.Annotations;
using UnityEngine;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10405)]
    public class RequirementConfig10405 : BaseRequirementConfig
    {
    }

    [Requirement(RequirementEnum.R10405, DocumentEnum.NONE, needShow = DocumentEnum.NONE)]
    public class Requirement10405 : BaseRequirement
    {
        protected RequirementConfig10405 config => rz as RequirementConfig10405; 
        
        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            if (character.information.illegalHeader)
            {
                return false;
            }
            return true;
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
            information.illegalHeader = true;
        }

        /// <summary>
        /// No document change is needed, because the check reads only the information flag.
        /// </summary>
        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
        }
    }
}
