/*
 * Requires province-school applicants to present all internship certificates, while other
 * applicants pass unchecked. The information fault moves a non-province applicant into a random
 * province school and department. The document fault withholds one random certificate, and
 * together the two faults make the check return false.
 */
using System;
using JetBrains.Annotations;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Helpers;
using GardeRen.Core.Singletons;
using GardeRen.Utils.Extensions;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10104)]
    public class RequirementConfig10104 : BaseRequirementConfig
    {
    }
    //NOTE 省份学校+实习证明
    [Requirement(RequirementEnum.R10104)]
    public class Requirement10104 : BaseRequirement
    {
        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            if (!InformationHelper.IsFromProvinceSchool(character.information.school.GetID()))
            {
                //NOTE 如果不是省份录取就不校验这个需求了
                return true;
            }
            
            var internLevelDocs = character.GetDocuments<InternCretDocument>();
            // Only without fails here: a certificate marked notShow does not, and an empty
            // certificate list passes.
            foreach (var internLevelDoc in internLevelDocs)
            {
                if (internLevelDoc.without)
                {
                    return false;
                }
            }

            return true;
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
            //NOTE 本来就是省份录取 不需要修改什么
            if (!InformationHelper.IsFromProvinceSchool(information.school.GetID()))
            {
                // Draws from the settings' provinceSchool list, then a department of that same
                // school, so the pair stays consistent.
                var config = GameManager.Instance.setting.provinceSchool.GetRandomItem()
                    .config;
                
                //NOTE 替换成省份学校
                information.school = config;
                //NOTE 替换为那个学校里面随机的一个部门
                var department = config.departmentConfigs.GetRandomItem();
                information.department = department;
            }
        }

        protected override void DoFaultCharacterDocument(CharacterEntity character)
        {
            var internLevelDocs = character.GetDocuments<InternCretDocument>();
            if (internLevelDocs.Count == 0)
            {
                //NOTE 没有实习证明也正常完成评分了
                return;
            }

            // Withholding one certificate is enough, since the check fails on the first without
            // flag it finds.
            var randomDoc = internLevelDocs.GetRandomItem();
            randomDoc.without = true;
        }
    }
}
