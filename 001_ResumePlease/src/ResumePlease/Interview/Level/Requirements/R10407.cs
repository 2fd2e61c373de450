/*
 * Level requirement that the candidate's ID is not temporary. Constructing it turns on the level
 * manager's needShowIdCard flag. The check passes when information.temporary is false. Faulting a
 * candidate sets temporary to true, so the same check then fails. The document fault step is
 * empty.
 */
using System;
using ResumePlease.Interview.Document;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10407)]
    public class RequirementConfig10407 : BaseRequirementConfig
    {
    }

    //NOTE 身份证不能是临时的
    [Requirement(RequirementEnum.R10407, DocumentEnum.PermanentID)]
    public class Requirement10407 : BaseRequirement
    {
        protected RequirementConfig10407 config => rz as RequirementConfig10407;

        public Requirement10407()
        {
            LevelManager.Instance.needShowIdCard = true;
        }

        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            return !character.information.temporary;
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
            information.temporary = true;
        }

        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
        }
    }
}
