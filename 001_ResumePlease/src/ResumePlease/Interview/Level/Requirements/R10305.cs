/*
 * Fails applicants whose mental SI exceeds 40, reading it from the applicant information rather
 * than from a document. The fault sets SI to 70–99.
 */
using System;
using ResumePlease.Interview.Document;
using JetBrains.Annotations;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10305)]
    public class RequirementConfig10305 : BaseRequirementConfig
    {
    }

    [Requirement(RequirementEnum.R10305, DocumentEnum.EmployeeSheet)]
    public class Requirement10305 : BaseRequirement
    {
        protected RequirementConfig10305 config => rz as RequirementConfig10305;
        
        /// <summary>
        /// Sets shared LevelManager state on construction: the mental certificate is shown, with a
        /// standard of 40.
        /// </summary>
        public Requirement10305() : base()
        {
            LevelManager.Instance.needShowMentalCert = true;
            LevelManager.Instance.mentalStandardValue = 40;
        }
        protected override bool DoCheckCharacter(CharacterEntity character)
        {

            // The comparison is strict: SI 40 passes and 41 fails.
            if (character.information.mental.SI > 40)
            {
                return false;
            }

            return true;
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
            information.mental.SI = UnityEngine.Random.Range(70, 100);
        }

        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
        }
    }
}
