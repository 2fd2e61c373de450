/*
 * Requires the applicant's residence reason to be WORK, and any other value fails. The fault picks
 * a random reason from four non-WORK values.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using ResumePlease.Interview.Document.Fields;
using GardeRen.Utils.Extensions;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10402)]
    public class RequirementConfig10402 : BaseRequirementConfig
    {
    }

    [Requirement(RequirementEnum.R10402, Document.DocumentEnum.NONE, needShow = Document.DocumentEnum.PermanentID)]
    public class Requirement10402 : BaseRequirement
    {
        protected RequirementConfig10402 config => rz as RequirementConfig10402; 
        
        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            // Any non-WORK value fails, including values that are not in the fault list.
            if (character.information.residenceReason !=
                ResidenceReasonType.WORK)
            {
                return false;
            }

            return true;
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
            // The list holds TOURISM, ASYLUM, BUSINESS and STUDY but never WORK, so whichever
            // value GetRandomItem returns fails the check.
            var list = new List<ResidenceReasonType>();
            list.Add(ResidenceReasonType.TOURISM);
            list.Add(ResidenceReasonType.ASYLUM);
            list.Add(ResidenceReasonType.BUSINESS);
            list.Add(ResidenceReasonType.STUDY);
            var randomItem = list.GetRandomItem();
            information.residenceReason = randomItem;
        }

        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
        }
    }
}
