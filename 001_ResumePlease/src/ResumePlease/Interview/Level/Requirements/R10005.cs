/*
 * Flags applicants whose school and department both match a school and department chosen in the
 * config. The check returns false only on a full match, and the information fault writes exactly
 * that pair onto the applicant.
 */
using System;
using System.Collections;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using Sirenix.OdinInspector;
using JetBrains.Annotations;

namespace ResumePlease.Interview.Level.Requirements
{
    //NOTE 扩招需求，学校和部门一样就合格
    [Serializable, RequirementConfig(RequirementEnum.R10005)]
    public class Requirement10005Config : BaseRequirementConfig
    {
        public SchoolSo school;
        /// <summary>
        /// The offered values come from DepartmentList, so the dropdown only lists departments of
        /// the selected school.
        /// </summary>
        [ValueDropdown(nameof(DepartmentList))] public string departmentId;

        /// <summary>
        /// Builds inspector dropdown entries that pair each translated department name with its
        /// department id. With no school selected it returns an empty list.
        /// </summary>
        IEnumerable DepartmentList()
        {
            ValueDropdownList<string> list = new ValueDropdownList<string>();
            if (school == null)
            {
                return list;
            }

            foreach (var item in school.config.departmentConfigs)
            {
                list.Add(item.name.GetTranslation(), item.id);
            }

            return list;
        }
    }

    [Requirement(RequirementEnum.R10005, DocumentEnum.NONE)]
    public class Requirement10005 : BaseRequirement
    {
        protected Requirement10005Config config => rz as Requirement10005Config;

        /// <summary>
        /// Example with config school A and department d1: an applicant at A in d1 gives false,
        /// while one at A in d2, or at any other school, gives true.
        /// </summary>
        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            if (character.information.school.GetID() != config.school.config.GetID())
            {
                return true;
            }

            if (character.information.department.id == config.departmentId)
            {
                //NOTE 学校和部门一样合格
                return false;
            }

            return true;
        }

        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
            information.school = config.school.config;
            information.department =
                config.school.config.departmentConfigs.Find(item => item.id == config.departmentId);
        }
    }
}
