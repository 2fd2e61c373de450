/*
 * A localized label field whose fault handler rejects every fault type, Random included, by
 * throwing an exception naming the field, type and fault type.
 */
using System;
using ResumePlease.Interview.Configs;
using GardeRen.Localization;

namespace ResumePlease.Interview.Document.Fields
{
    public class InternWorkContentDocumentField : LocalizationLabelDocumentField
    {
        protected override void DoFault(FaultDocumentFieldConfig faultConfig)
        {
            switch (faultConfig.faultEnum)
            {
                case DocumentFieldFaultType.Random:
                default:
                    throw new Exception($"{GetFieldEnum()}字段,{GetType()}类型,无法处理{faultConfig.faultEnum}类型的错误类型");
            }
        }
    }
}
