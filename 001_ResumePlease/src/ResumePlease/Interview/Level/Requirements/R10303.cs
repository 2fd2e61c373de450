/*
 * Requires province-school applicants to present their mental certificate, while applicants from
 * other schools pass. The information fault moves a non-province applicant into a random province
 * school and one of its departments. The document fault withholds the certificate, and together
 * they make the check fail.
 */
using System;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Helpers;
using JetBrains.Annotations;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level;
using GardeRen.Core.Singletons;
using GardeRen.Utils.Extensions;

namespace ResumePlease.Interview.Level.Requirements
{
    [Serializable, RequirementConfig(RequirementEnum.R10303)]
    public class RequirementConfig10303 : BaseRequirementConfig
    {
    }

    [Requirement(RequirementEnum.R10303, DocumentEnum.MentalCert)]
    public class Requirement10303 : BaseRequirement
    {
        protected RequirementConfig10303 config => rz as RequirementConfig10303;

        protected override bool DoCheckCharacter(CharacterEntity character)
        {
            // The school test comes first, so a non-province applicant passes without the
            // certificate being fetched.
            if (!InformationHelper.IsFromProvinceSchool(character.information.school.GetID()))
            {
                //NOTE 如果不是省份录取就不校验这个需求了
                return true;
            }
            var doc = character.GetDocument<MentalCertDocument>();

            // Either flag fails the check, so a hidden certificate counts the same as a withheld
            // one.
            if (doc.without||doc.notShow)
            {
                return false;
            }

            return true;
        }

        protected override void DoFaultCharacterInformation(Character.Information information)
        {
            if (!InformationHelper.IsFromProvinceSchool(information.school.GetID()))
            {
                // The department is drawn from the chosen school's own list, so school and
                // department agree.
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
            var doc = character.GetDocument<MentalCertDocument>();
            doc.without = true;
        }
    }
}
