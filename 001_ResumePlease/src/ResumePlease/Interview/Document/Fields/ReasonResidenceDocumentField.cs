/*
 * A field holding a residence reason enum, shown as localized text from the "UI" table. The lookup
 * key is "doc_ID_reason_" plus the enum name. A Random fault picks any reason except NONE and
 * WORK, and other fault types throw.
 */
using System;
using System.Linq;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Utils;
using GardeRen;
using GardeRen.Localization;
using GardeRen.Utils.Extensions;

namespace ResumePlease.Interview.Document.Fields
{
    public class ReasonResidenceDocumentField : BaseDocumentField<ResidenceReasonType, TextDocumentFieldBhv>
    {
        protected override void DoBindBhv(TextDocumentFieldBhv bhv)
        {
            bhv.text.SetLocalizationFont();
            // For example, WORK gives the key "doc_ID_reason_WORK". The localization font is
            // applied before the text is written.
            bhv.text.text = new GardeRen4unity.Localization.LocalizationLabel("UI", "doc_ID_reason_" + Value).Value;
        }

        protected override void DoFault(FaultDocumentFieldConfig faultConfig)
        {
            switch (faultConfig.faultEnum)
            {
                case DocumentFieldFaultType.Random:
                    // Builds the candidate list from every defined enum value, leaving out NONE
                    // and WORK, then picks one at random.
                    var list = ((ResidenceReasonType[])Enum.GetValues(typeof(ResidenceReasonType))).Cast<ResidenceReasonType>().Where(v=> v != ResidenceReasonType.NONE && v != ResidenceReasonType.WORK).ToList();
                    this.SetFaultValue(list.GetRandomItem());
                    break;
                default:
                    throw new Exception($"{GetFieldEnum()}字段,{GetType()}类型,无法处理{faultConfig.faultEnum}类型的错误类型");
            }
        }
    }
}
