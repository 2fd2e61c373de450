/*
 * Requirement R10001 passes only when the candidate's graduation certificate document is present
 * and shown. Faulting marks the document as missing, and the information-level fault does nothing.
 * The attribute also asks that this document be shown.
 */
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Document;
using GardeRen.Core;
using GardeRen.Utils;

namespace ResumePlease.Interview.Level.Requirements
{
    [Requirement(RequirementEnum.R10001, DocumentEnum.GradCert)]
    public class Requirement10001 : BaseRequirement
    {
        /// <summary>
        /// Null unless the stored config is a RequirementConfig10001.
        /// </summary>
        protected RequirementConfig10001 config => rz as RequirementConfig10001;

        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            var documentContent = character.GetDocument<GradCertDocument>();
            // Fails if either flag is set.
            return !documentContent.without && !documentContent.notShow;
        }

        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
            var documentContent = character.GetDocument<GradCertDocument>();
            documentContent.without = true;
        }

        protected override void DoFaultCharacterInformation(Information information)
        {
        }
    }
}
