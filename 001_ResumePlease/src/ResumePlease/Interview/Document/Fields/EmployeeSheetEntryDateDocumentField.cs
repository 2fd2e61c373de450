/*
 * String field whose DoFault throws for every fault type; only an explicit fault value or a
 * requirement can mark it faulted.
 */
using System;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Interview.Helpers;

namespace ResumePlease.Interview.Document.Fields
{
    public class EmployeeSheetEntryDateDocumentField : StringDocumentField
    {
        protected override void DoFault(FaultDocumentFieldConfig faultConfig)
        {
            throw new Exception(
                $"{GetFieldEnum()}字段,{GetType()}类型,无法处理{faultConfig.faultEnum}类型的错误类型"
            );
        }
    }
}
