/*
 * Name field: a Random fault asks CharacterHelper.RandomName for a name, passing the right name in
 * a one-element array, and stores the result as the fault value.
 */
using System;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Interview.Helpers;

namespace ResumePlease.Interview.Document.Fields
{
    public class CharacterNameDocumentField : StringDocumentField
    {
        protected override void DoFault(FaultDocumentFieldConfig faultConfig)
        {
            switch (faultConfig.faultEnum)
            {
                //除了正确的都是
                case DocumentFieldFaultType.Random:
                    var name = CharacterHelper.RandomName(new[]{RightValue});
                    SetFaultValue(name);

                    break;
                // Every other fault type throws, with the field enum and type in the message.
                default:
                    throw new Exception(
                        $"{GetFieldEnum()}字段,{GetType()}类型,无法处理{faultConfig.faultEnum}类型的错误类型"
                    );
            }
        }
    }
}
