/*
 * Requires applicants from a province school to present a graduation certificate, while applicants
 * from other schools pass without one. Faulting moves the applicant into a randomly chosen
 * province school and one of its departments. It also marks the certificate as withheld, which
 * makes the check return false.
 */
using System;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Helpers;
using GardeRen.Core.Singletons;
using JetBrains.Annotations;
using UnityEngine;
using GardeRen.Utils;
using GardeRen.Utils.Extensions;

namespace ResumePlease.Interview.Level.Requirements
{
    
    [Serializable, RequirementConfig(RequirementEnum.R10004)]
    public class Requirement10004Config : BaseRequirementConfig
    {
    }

    //NOTE 省份学校
    [Requirement(RequirementEnum.R10004, DocumentEnum.NONE, needShow = DocumentEnum.GradCert)]
    public class Requirement10004 : BaseRequirement
    {
        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            if (!InformationHelper.IsFromProvinceSchool(character.information.school.GetID()))
            {
                //NOTE 如果不是省份录取就不校验这个需求了
                return true;
            }

            var doc = character.GetDocument<GradCertDocument>();

            // A certificate marked without or notShow fails; DoFaultCharacterDocument sets only
            // without.
            if (doc.without || doc.notShow)
            {
                return false;
            }

            return true;
        }

        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
            var cvDoc = character.GetDocument<GradCertDocument>();
            cvDoc.without = true;
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
            //NOTE 本来就是省份录取 不需要修改什么
            if (!InformationHelper.IsFromProvinceSchool(information.school.GetID()))
            {
                // Picks a random entry from the settings' provinceSchool list, then a department
                // of that same school, so school and department stay consistent.
                var config = GameManager.Instance.setting.provinceSchool.GetRandomItem()
                    .config;
                
                //NOTE 替换成省份学校
                information.school = config;
                //NOTE 替换为那个学校里面随机的一个部门
                var department = config.departmentConfigs.GetRandomItem();
                information.department = department;
            }
        }
    }
}
