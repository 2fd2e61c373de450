/*
 * A date field whose Random fault picks a date between GameManager.Setting.FaultDateStart and
 * FaultDateEnd. Any other fault type throws, naming the field enum, this type and the fault type.
 */
using System;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Helpers;

namespace ResumePlease.Interview.Document.Fields
{
    public class GradDateDocumentField : DateDocumentField
    {
        protected override void DoFault(FaultDocumentFieldConfig faultConfig)
        {
            switch (faultConfig.faultEnum)
            {
                case DocumentFieldFaultType.Random:
                    SetFaultValue(DateTimeHelper.RandomDateTime(
                        GameManager.Setting.FaultDateStart,
                        GameManager.Setting.FaultDateEnd
                    ));
                    break;
                default:
                    throw new Exception($"{GetFieldEnum()}字段,{GetType()}类型,无法处理{faultConfig.faultEnum}类型的错误类型");
            }
        }
    }
}
