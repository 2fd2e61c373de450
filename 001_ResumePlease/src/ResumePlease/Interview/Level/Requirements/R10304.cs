/*
 * Fails applicants whose mental certificate shows a BI of 35 or more, unless the certificate is
 * marked without. The fault sets BI to 50–99, which is above the threshold.
 */
using System;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Fields;
using JetBrains.Annotations;
using UnityEngine;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10304)]
    public class RequirementConfig10304 : BaseRequirementConfig
    {
    }

    [Requirement(RequirementEnum.R10304, DocumentEnum.NONE)]
    public class Requirement10304 : BaseRequirement
    {
        protected RequirementConfig10304 config => rz as RequirementConfig10304;
        
        /// <summary>
        /// Constructing the requirement writes shared LevelManager state: the mental certificate is
        /// shown and the standard becomes 35, replacing any value set earlier.
        /// </summary>
        public Requirement10304()
        {
            LevelManager.Instance.needShowMentalCert = true;
            LevelManager.Instance.mentalStandardValue = 35;
        }
        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            var doc = character.GetDocument<MentalCertDocument>();
            if (doc.without)
            {
                return true;
            }
            // Example: BI 35 fails and 34 passes.
            if (doc.BI.Value >= 35)
            {
                return false;
            }

            return true;
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
            information.mental.BI = UnityEngine.Random.Range(50, 100);
        }

        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
        }
    }
}
