/*
 * A school image field whose Random fault substitutes a random sprite from the character's school
 * fakeIcons list. Any other fault type throws, naming the field and the fault.
 */
using System;
using ResumePlease.Interview.Configs;
using UnityEngine;
using GardeRen.Utils.Extensions;

namespace ResumePlease.Interview.Document.Fields
{
    public class SchoolHeadImgDocumentField : ImageDocumentField
    {
        protected override void DoFault(FaultDocumentFieldConfig faultConfig)
        {
            switch (faultConfig.faultEnum)
            {
                case DocumentFieldFaultType.Random:
                    var sprite = this.CharacterEntity.information.school.fakeIcons.GetRandomItem();
                    SetFaultValue(sprite);
                    break;
                default:
                    throw new Exception($"{GetFieldEnum()}字段,{GetType()}类型,无法处理{faultConfig.faultEnum}类型的错误类型");
            }
        }
    }
}
