/*
 * A date field shown as text through DateTimeHelper.GetDateString. Its default fault replaces the
 * value with a random date between two dates fixed in code. Several subclasses override DoFault to
 * use their own ranges.
 */
using System;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Interview.Helpers;
using TMPro;

namespace ResumePlease.Interview.Document.Fields
{
    public class DateDocumentField : BaseDocumentField<DateTime, TextDocumentFieldBhv>
    {
        protected override void DoBindBhv(TextDocumentFieldBhv bhv)
        {
            bhv.text.text = DateTimeHelper.GetDateString(Value);
        }

        protected override void DoFault(FaultDocumentFieldConfig faultConfig)
        {
            SetFaultValue(DateTimeHelper.RandomDateTime(new DateTime(1999, 06, 01), new DateTime(2024, 08, 31)));
        }
    }
}
