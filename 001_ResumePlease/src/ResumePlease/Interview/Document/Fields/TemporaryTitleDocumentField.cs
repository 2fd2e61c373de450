/*
 * A boolean field shown as one of two localized labels from the game settings: temporaryTitle when
 * true and permanentTitle when false. Every fault type throws an exception naming the field and
 * the fault.
 */
using System;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Utils;
using GardeRen.Localization;

namespace ResumePlease.Interview.Document.Fields
{
    public class TemporaryTitleDocumentField : BaseDocumentField<bool, TextDocumentFieldBhv>
    {
        protected override void DoBindBhv(TextDocumentFieldBhv bhv)
        {
            bhv.text.SetLocalizationLabel(this.Value ? GameManager.Setting.temporaryTitle : GameManager.Setting.permanentTitle);
        }

        protected override void DoFault(FaultDocumentFieldConfig faultConfig)
        {
            throw new Exception($"{GetFieldEnum()}字段,{GetType()}类型,无法处理{faultConfig.faultEnum}类型的错误类型");
        }
    }
}
