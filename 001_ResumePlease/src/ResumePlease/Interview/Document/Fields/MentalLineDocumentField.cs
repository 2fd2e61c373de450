/*
 * An integer field drawn as a bar whose height is a percentage of the owning document's maximum
 * length. Every fault type throws.
 */
using System;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Document.Fields.Bhv;
using UnityEngine;
using GardeRen;

namespace ResumePlease.Interview.Document.Fields
{
    public class MentalLineDocumentField : BaseDocumentField<int, MentalLineDocumentFieldBhv>
    {
        protected override void DoBindBhv(MentalLineDocumentFieldBhv bhv)
        {
            var rt = bhv.GetComponent<RectTransform>();
            // The owning document must be a MentalCertDocument with a MentalCertDocumentBhv.
            // Otherwise the as-casts yield null and the next line throws.
            var rotation = (this.Document as MentalCertDocument).documentBhv as MentalCertDocumentBhv;
            // The value is read as a percentage of maxLength. For example, 50 with a maxLength of
            // 300 gives a height of 150, and values above 100 exceed maxLength.
            var line = this.Value / 100f * rotation.maxLength;
            var sizeDelta = rt.sizeDelta;
            sizeDelta.y = line;
            rt.sizeDelta = sizeDelta;
        }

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
