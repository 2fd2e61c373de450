/*
 * A float field bound by setting the view's slider value directly. Any fault request throws an
 * exception naming the field and the type.
 */
using System;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Fields.Bhv;
using UnityEngine.UI;

namespace ResumePlease.Interview.Document.Fields
{
    public class SliderDocumentField : BaseDocumentField<float, SliderDocumentFieldBhv>
    {
        protected override void DoBindBhv(SliderDocumentFieldBhv bhv)
        {
            bhv.slider.value = this.Value;
        }

        protected override void DoFault(FaultDocumentFieldConfig faultConfig)
        {
            throw new Exception($"{GetFieldEnum()}字段,{GetType()}类型,无法处理错误类型");
        }
    }
}
