/*
 * Level requirement that the candidate presents an employee sheet. Constructing it turns on
 * needShowEmployeeSheet. Faulting marks the sheet document as without, and the information fault
 * step is empty.
 */
using System;
using ResumePlease.Interview.Document;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10601)]
    public class RequirementConfig10601 : BaseRequirementConfig
    {
    }

    //NOTE 员工表
    [Requirement(RequirementEnum.R10601, DocumentEnum.EmployeeSheet)]
    public class Requirement10601 : BaseRequirement
    {
        protected RequirementConfig10601 config => rz as RequirementConfig10601;

        public Requirement10601()
        {
            LevelManager.Instance.needShowEmployeeSheet = true;
        }

        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            var doc = character.GetDocument<EmployeeSheetDocument>();
            // A sheet flagged notShow fails just like a missing one.
            return !doc.without && !doc.notShow;
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
        }

        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
            var doc = character.GetDocument<EmployeeSheetDocument>();
            doc.without = true;
        }
    }
}
