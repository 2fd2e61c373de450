/*
 * A department field whose Random fault swaps in a department from a different school. It finds
 * the first configured school listing a department whose name equals the right value. It then
 * picks a random other school and a random department from it. Other fault types throw.
 */
using System;
using System.Linq;
using ResumePlease.Interview.Configs;
using GardeRen;
using GardeRen.Core.Singletons;
using GardeRen.Utils.Extensions;

namespace ResumePlease.Interview.Document.Fields
{
    public class SchoolDepartmentDocumentField : LocalizationLabelDocumentField
    {
        protected override void DoFault(FaultDocumentFieldConfig faultConfig)
        {
            switch (faultConfig.faultEnum)
            {
                case DocumentFieldFaultType.Random:
                    SchoolConfig school = null;

                    foreach (var item in SingletonEntity<GameConfigManager>.Instance.schoolList)
                    {
                        // Matching is by department name against the right value, and the first
                        // school with a match wins.
                        if (item.departmentConfigs.Any(config => config.name == RightValue))
                        {
                            school = item;
                            break;
                        }
                    }

                    // Throws when no school has a matching department, since there is then no
                    // source school to exclude.
                    if (school == null)
                    {
                        throw new Exception("未找到匹配的学校");
                    }

                    var otherSchool = SingletonEntity<GameConfigManager>.Instance.schoolList.Where(item => item != school)
                        .ToList().GetRandomItem();

                    SetFaultValue(otherSchool.departmentConfigs.GetRandomItem().name);
                    break;
                default:
                    throw new Exception($"{GetFieldEnum()}字段,{GetType()}类型,无法处理{faultConfig.faultEnum}类型的错误类型");
            }
        }
    }
}
