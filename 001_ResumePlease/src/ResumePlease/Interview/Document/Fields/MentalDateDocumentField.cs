/*
 * A date field rendered as text, like DateDocumentField but not derived from it. Its fault picks a
 * random date within a fixed window of about two months. LevelManager's current date is passed in
 * an array as an extra argument to RandomDateTime.
 */
using System;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Interview.Helpers;
using ResumePlease.Interview.Level;
using TMPro;
using GardeRen;

namespace ResumePlease.Interview.Document.Fields
{
    public class MentalDateDocumentField : BaseDocumentField<DateTime, TextDocumentFieldBhv>
    {
        protected override void DoBindBhv(TextDocumentFieldBhv bhv)
        {
            bhv.text.text = DateTimeHelper.GetDateString(Value);
        }

        protected override void DoFault(FaultDocumentFieldConfig faultConfig)
        {
            SetFaultValue(DateTimeHelper.RandomDateTime(
                new DateTime(2066, 11, 01),
                new DateTime(2066, 12, 31),
                new[]{LevelManager.Instance.CurrentDate}
            ));
        }
    }
}
