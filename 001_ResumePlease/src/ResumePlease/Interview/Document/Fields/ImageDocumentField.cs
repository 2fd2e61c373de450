/*
 * A sprite field that binds by assigning its value to the view's Image. The base fault handler
 * changes nothing; SchoolHeadImgDocumentField supplies a Random fault.
 */
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Fields.Bhv;
using UnityEngine;

namespace ResumePlease.Interview.Document.Fields
{
    public class ImageDocumentField : BaseDocumentField<Sprite, ImageDocumentFieldBhv>
    {
        protected override void DoBindBhv(ImageDocumentFieldBhv bhv)
        {
            bhv.image.sprite = Value;
        }

        protected override void DoFault(FaultDocumentFieldConfig faultConfig)
        {
        }
    }
}
