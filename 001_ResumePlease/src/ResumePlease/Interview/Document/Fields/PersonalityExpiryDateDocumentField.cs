/*
 * A date field whose Random fault picks a random date from PersonalityInformation.FaultDate,
 * brought in through the using static import. Other fault types throw.
 */
using System;
using static ResumePlease.Interview.Character.Information;
using ResumePlease.Interview.Configs;

namespace ResumePlease.Interview.Document.Fields
{
    public class PersonalityExpiryDateDocumentField : DateDocumentField
    {
        protected override void DoFault(FaultDocumentFieldConfig faultConfig)
        {
            switch (faultConfig.faultEnum)
            {
                case DocumentFieldFaultType.Random:
                    SetFaultValue(PersonalityInformation.FaultDate.RandomDateTime());
                    break;
                default:
                    throw new Exception($"{GetFieldEnum()}字段,{GetType()}类型,无法处理{faultConfig.faultEnum}类型的错误类型");
            }
        }
    }
}
