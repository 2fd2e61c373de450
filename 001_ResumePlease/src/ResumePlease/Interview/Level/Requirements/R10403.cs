/*
 * Requires applicants in the CAN category to present their graduation certificate, while other
 * categories pass. The document fault withholds the certificate.
 */
using System;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Fields;
using JetBrains.Annotations;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10403)]
    public class RequirementConfig10403 : BaseRequirementConfig
    {
    }

    [Requirement(RequirementEnum.R10403, DocumentEnum.NONE, needShow = DocumentEnum.GradCert)]
    public class Requirement10403 : BaseRequirement
    {
        protected RequirementConfig10403 config => rz as RequirementConfig10403;

        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            //NOTE 身份是加拿大公民才需要校验
            if (character.information.applicantCategory !=
                Configs.InterviewCharacterConfig.ApplicantCategory.CAN)
            {
                return true;
            }


            // Only CAN applicants reach this line, so only they need a GradCertDocument.
            var cvDoc = character.GetDocument<GradCertDocument>();

            // A certificate marked notShow fails the same way as a withheld one.
            if (cvDoc.without||cvDoc.notShow)
            {
                return false;
            }

            return true;
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
        }

        /// <summary>
        /// For a non-CAN applicant this fault has no effect on the check, which returns true before
        /// the certificate is read.
        /// </summary>
        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
            var cvDoc = character.GetDocument<GradCertDocument>();
            cvDoc.without = true;
        }
    }
}
