/*
 * A field holding a LocalizationLabel, bound by applying that label to the view's text. A null
 * value is logged as an error and the text is left unchanged. Faults throw here, while the school
 * name and department subclasses override that behaviour.
 */
using System;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Utils;
using TMPro;
using GardeRen;
using GardeRen4unity.Localization;

namespace ResumePlease.Interview.Document.Fields
{
    public class LocalizationLabelDocumentField : BaseDocumentField<LocalizationLabel, TextDocumentFieldBhv>
    {
        protected override void DoBindBhv(TextDocumentFieldBhv bhv)
        {
            if (Value == null)
            {
                Log.Error("没有找到Value在{0}, 文档字段类型为:{1} - {2}", this.GetType(), this.documentFieldEnum.GetType(),
                    this.documentFieldEnum);
                return;
            }

            bhv.text.SetLocalizationLabel(Value);
        }

        protected override void DoFault(Configs.FaultDocumentFieldConfig faultConfig)
        {
            throw new Exception($"{GetFieldEnum()}字段,{GetType()}类型,无法处理{faultConfig.faultEnum}类型的错误类型");
        }
    }
}
