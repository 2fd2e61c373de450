/*
 * Level requirement that the candidate presents a personality certificate. Constructing it turns
 * on needShowPersonalityCert. Faulting works on the document by setting without to true, while the
 * information fault step is empty.
 */
using System;
using ResumePlease.Interview.Document;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10501)]
    public class RequirementConfig10501 : BaseRequirementConfig
    {
    }

    //NOTE 性格证明
    [Requirement(RequirementEnum.R10501, DocumentEnum.PersonalityCert)]
    public class Requirement10501 : BaseRequirement
    {
        protected RequirementConfig10501 config => rz as RequirementConfig10501;

        public Requirement10501()
        {
            LevelManager.Instance.needShowPersonalityCert = true;
        }

        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            var doc = character.GetDocument<PersonalityCertDocument>();
            // Either flag fails the check, so a certificate hidden by notShow counts the same as a
            // missing one.
            return !doc.without && !doc.notShow;
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
        }

        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
            var doc = character.GetDocument<PersonalityCertDocument>();
            doc.without = true;
        }
    }
}
