/*
 * A document field holding a HeadImg. Binding passes the image, together with the playAnimation
 * and subscribeTrash flags, to the view's lazily created head-image component. Faulting is not
 * supported and always throws.
 */
using System;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Fields.Bhv;

namespace ResumePlease.Interview.Document.Fields
{
    public class CharacterHeadImgField : BaseDocumentField<HeadImg, HeadImgDocumentFieldBhv>
    {
        public bool playAnimation;
        public bool subscribeTrash;

        protected override void DoBindBhv(HeadImgDocumentFieldBhv bhv)
        {
            bhv.GetHeadImgUIComponent().SetHeadImg(Value, playAnimation, subscribeTrash);
        }

        protected override void DoFault(FaultDocumentFieldConfig faultConfig)
        {
            throw new Exception("还没接错误模板随机");
        }
    }
}
