/*
 * Checks whether the applicant's school is one of the schools in RequirementConfig10002.schools;
 * the check returns true on a match and false otherwise. The information fault acts only when the
 * school is already listed. It then replaces the school via RandomSchool and picks a department
 * from the new school.
 */
using System;
using System.Linq;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Helpers;
using UnityEngine;
using GardeRen.Utils;
using GardeRen.Utils.Extensions;

namespace ResumePlease.Interview.Level.Requirements
{
    [Requirement(RequirementEnum.R10002)]
    public class Requirement10002 : BaseRequirement
    {
        protected RequirementConfig10002 config => rz as RequirementConfig10002;
        
        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            var school = character.information.school;
            if (config.schools.Exists(item =>
                    item.config.GetID() == school.GetID()))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
            // Fails fast when the config cast yields null, since every later step reads
            // config.schools.
            if (config == null)
                throw new Exception("R10002需求配置不能是空");
            if (config.schools.Exists(item =>
                    item.config.GetID() == information.school.id))
            {
                //替换为别的学校
                var tempString =
                    config.schools.Select(item => item.config.GetID()).ToArray();
                var school = InformationHelper.RandomSchool(item =>
                    Array.Exists(tempString, item2 => item2 == item.GetID()));
                // A null result from RandomSchool throws before school or department are assigned,
                // so the applicant is never left half-changed.
                if (school == null)
                    throw new Exception("R10002需求执行错误处理没有找到可以随机的学校");

                var department = school.departmentConfigs.GetRandomItem();

                information.school = school;
                information.department = department;
            }
        }
    }
}
