/*
 * A date field whose Random fault draws a random date from GameManager.Setting.idExpiryFaultDate.
 * Every other fault type throws an exception naming the field, the type and the fault.
 */
using System;
using ResumePlease.Interview.Configs;

namespace ResumePlease.Interview.Document.Fields
{
    public class IDExpiryDateDocumentField : DateDocumentField
    {
        protected override void DoFault(FaultDocumentFieldConfig faultConfig)
        {
            switch (faultConfig.faultEnum)
            {
                case DocumentFieldFaultType.Random:
                    SetFaultValue(GameManager.Setting.idExpiryFaultDate.RandomDateTime());
                    break;
                default:
                    throw new Exception($"{GetFieldEnum()}字段,{GetType()}类型,无法处理{faultConfig.faultEnum}类型的错误类型");
            }
        }
    }
}
