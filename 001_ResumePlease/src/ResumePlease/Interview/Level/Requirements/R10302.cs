/*
 * Fails applicants whose mental certificate shows a BI value of 40 or more, and faults an
 * applicant by raising BI into the range 50–99. Constructing this requirement also tells
 * LevelManager to show the mental certificate, with a standard of 40.
 */
using System;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Fields;
using JetBrains.Annotations;
using UnityEngine;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10302)]
    public class RequirementConfig10302 : BaseRequirementConfig
    {
    }

    [Requirement(RequirementEnum.R10302)]
    public class Requirement10302 : BaseRequirement
    {
        protected RequirementConfig10302 config => rz as RequirementConfig10302; 
        
        /// <summary>
        /// Writes shared LevelManager state, so a requirement constructed later that sets
        /// mentalStandardValue, such as one setting 35, overwrites the 40.
        /// </summary>
        public Requirement10302() : base()
        {
            LevelManager.Instance.needShowMentalCert = true;
            LevelManager.Instance.mentalStandardValue = 40;
        }
        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            var doc = character.GetDocument<MentalCertDocument>();
            if (doc.without)
            {
                return true;
            }
            // The boundary is inclusive: BI 40 fails and 39 passes. A certificate marked without
            // returns true before this test.
            if (doc.BI.Value >= 40)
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
