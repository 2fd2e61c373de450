/*
 * Company logo field for internship certificates: a Random fault swaps in one of the fake icons
 * listed in the owning document's company config.
 */
using System;
using GardeRen.Utils.Extensions;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Fields.Bhv;
using UnityEngine;

namespace ResumePlease.Interview.Document.Fields
{
    
    /// <summary>
    /// 公司logo错误
    /// </summary>
    public class CompanyHeadImgDocumentField : ImageDocumentField
    {
        protected override void DoFault(FaultDocumentFieldConfig faultConfig)
        {
            switch (faultConfig.faultEnum)
            {
                case DocumentFieldFaultType.Random:
                    //获得实习证明
                    var internship = Document as InternCretDocument;

                    // The set of logos comes from the document's company, so this field works only
                    // when its Document is an InternCretDocument; any other owner throws.
                    if (internship == null)
                    {
                        throw new Exception("只有实习证明可以处理印章错误，否则抓不到来自哪个公司");
                    }
                    
                    var icon = internship.CompanyConfig.fakeIcons.GetRandomItem();
                    SetFaultValue(icon);

                    break;
                // Other fault types throw.
                default:
                    throw new Exception(
                        $"{GetFieldEnum()}字段,{GetType()}类型,无法处理{faultConfig.faultEnum}类型的错误类型"
                    );
            }
        }
    }
}
