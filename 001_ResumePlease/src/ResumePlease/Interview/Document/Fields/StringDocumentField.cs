/*
 * A text field that applies the localization font before writing its string value. Faults leave
 * the value unchanged unless a subclass overrides DoFault.
 */
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Utils;

namespace ResumePlease.Interview.Document.Fields
{
    public class StringDocumentField : BaseDocumentField<string, TextDocumentFieldBhv>
    {
        protected override void DoBindBhv(TextDocumentFieldBhv bhv)
        {
            bhv.text.SetLocalizationFont();
            bhv.text.text = Value;
        }

        protected override void DoFault(FaultDocumentFieldConfig faultConfig)
        {
            
        }
    }
}
