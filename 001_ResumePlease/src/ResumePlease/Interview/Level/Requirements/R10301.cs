/*
 * Requires the MentalCertDocument to be presented: the check fails when the certificate is marked
 * without or notShow, and the fault marks it without.
 */
using System;
using ResumePlease.Interview.Document;
using JetBrains.Annotations;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10301)]
    public class RequirementConfig10301 : BaseRequirementConfig
    {
    }

    //NOTE 心理证明
    [Requirement(RequirementEnum.R10301, DocumentEnum.MentalCert)]
    public class Requirement10301 : BaseRequirement
    {
        protected RequirementConfig10301 config => rz as RequirementConfig10301;

        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            var doc = character.GetDocument<MentalCertDocument>();
            // Either flag fails the check, so a certificate hidden with notShow counts the same as
            // one withheld.
            if (doc.without || doc.notShow)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// No information change is needed, because the document flag alone makes the check return
        /// false.
        /// </summary>
        protected override void DoFaultCharacterInformation(Character.Information information)
        {
            
        }

        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
            var doc = character.GetDocument<MentalCertDocument>();
            doc.without = true;
        }
    }
}
