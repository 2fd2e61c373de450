/*
 * Requires a PermanentIDDocument from applicants who are not in the CAN category, while CAN
 * applicants pass. The document fault marks the document without, which fails the check for every
 * non-CAN applicant.
 */
using System;
using JetBrains.Annotations;
using ResumePlease.Interview.Document.Fields;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10401)]
    public class RequirementConfig10401 : BaseRequirementConfig
    {
    }

    [Requirement(RequirementEnum.R10401, Document.DocumentEnum.NONE, needShow = Document.DocumentEnum.PermanentID)]
    public class Requirement10401 : BaseRequirement
    {
        protected RequirementConfig10401 config => rz as RequirementConfig10401; 
        
        /// <summary>
        /// Construction sets the shared LevelManager.needShowIdCard flag.
        /// </summary>
        public Requirement10401()
        {
            LevelManager.Instance.needShowIdCard = true;
        }
        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            //NOTE 加拿大公民可以不用提供
            if (character.information.applicantCategory ==
                Configs.InterviewCharacterConfig.ApplicantCategory.CAN)
            {
                return true;
            }

            var permaDoc = character.GetDocument<Document.PermanentIDDocument>();

            // A hidden document marked notShow fails just like a withheld one.
            if (permaDoc.without||permaDoc.notShow)
            {
                return false;
            }

            return true;
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
        }

        /// <summary>
        /// For a CAN applicant this fault has no effect on the check, which returns before reading
        /// the document.
        /// </summary>
        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
            var permaDoc = character.GetDocument<Document.PermanentIDDocument>();
            permaDoc.without = true;
        }
    }
}
