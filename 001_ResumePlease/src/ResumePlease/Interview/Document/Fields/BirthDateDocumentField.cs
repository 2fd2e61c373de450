/*
 * Birth date field: a Random fault draws a replacement date from
 * GameManager.Setting.birthFaultDate and stores it as the fault value.
 */
using System;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Fields.Bhv;

namespace ResumePlease.Interview.Document.Fields
{
    public class BirthDateDocumentField : DateDocumentField
    {
        protected override void DoFault(FaultDocumentFieldConfig faultConfig)
        {
            switch (faultConfig.faultEnum)
            {
                //时间错误
                case DocumentFieldFaultType.Random:
                    SetFaultValue(GameManager.Setting.birthFaultDate.RandomDateTime());

                    break;
                // Any other fault type throws, naming the field enum and type.
                default:
                    throw new Exception(
                        $"{GetFieldEnum()}字段,{GetType()}类型,无法处理{faultConfig.faultEnum}类型的错误类型"
                    );
            }
        }
    }
}
