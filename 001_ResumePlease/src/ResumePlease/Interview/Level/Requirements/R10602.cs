/*
 * Level requirement capping the daily salary on the employee sheet, with a default cap of 300. The
 * constructor turns on needShowEmployeeSheet. Faulting rewrites the information's dailySalary
 * above the cap, and the document fault step is empty.
 */
using System;
using ResumePlease.Interview.Document;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10602)]
    public class RequirementConfig10602 : BaseRequirementConfig
    {
        /// <summary>
        /// 员工表日薪的上限
        /// </summary>
        public int maxDailySalary = 300;
    }

    //NOTE 员工表上的日薪不能高于要求
    [Requirement(RequirementEnum.R10602, DocumentEnum.EmployeeSheet)]
    public class Requirement10602 : BaseRequirement
    {
        protected RequirementConfig10602 config => rz as RequirementConfig10602;

        public Requirement10602()
        {
            LevelManager.Instance.needShowEmployeeSheet = true;
        }

        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            var doc = character.GetDocument<EmployeeSheetDocument>();
            if (doc.without)
            {
                // A candidate without a sheet is not judged here and passes this check.
                return true;
            }

            return character.information.employeeSheet.dailySalary <= config.maxDailySalary;
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
            // Int Random.Range excludes its maximum. With the default cap of 300, the salary is
            // drawn from 301 to 601, above the cap.
            information.employeeSheet.dailySalary =
                UnityEngine.Random.Range(config.maxDailySalary + 1, config.maxDailySalary * 2 + 2);
        }

        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
        }
    }
}
