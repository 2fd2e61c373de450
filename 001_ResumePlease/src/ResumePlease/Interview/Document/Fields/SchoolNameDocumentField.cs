/*
 * A school name field whose Random fault takes a random configured school whose name differs from
 * the right value and stores that name. Other fault types throw.
 */
using System;
using System.Linq;
using ResumePlease.Interview.Configs;
using GardeRen;
using GardeRen.Core.Singletons;
using GardeRen.Localization;
using GardeRen.Utils.Extensions;

namespace ResumePlease.Interview.Document.Fields
{
    public class SchoolNameDocumentField : LocalizationLabelDocumentField
    {
        protected override void DoFault(FaultDocumentFieldConfig faultConfig)
        {
            switch (faultConfig.faultEnum)
            {
                case DocumentFieldFaultType.Random:
                    // Filtering by name ensures the faulted name never equals the right value.
                    var school = SingletonEntity<GameConfigManager>.Instance.schoolList
                        .Where(item => item.name != this.RightValue).ToList().GetRandomItem();
                    SetFaultValue(school.name);
                    break;
                default:
                    throw new Exception($"{GetFieldEnum()}字段,{GetType()}类型,无法处理{faultConfig.faultEnum}类型的错误类型");
            }
        }
    }
}
