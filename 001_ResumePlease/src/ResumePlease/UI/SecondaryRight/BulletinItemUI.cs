/*
 * Each time the component is enabled, it fills the optional date label with the InterviewManager's
 * current day, formatted by DateTimeHelper; if no label is assigned, it skips that step.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.Helpers;
using TMPro;
using UnityEngine;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.SecondaryRight
{
    public class BulletinItemUI : GameUIComponentBhv
    {
        public TextMeshProUGUI date;

        public override void OnCmpEnable()
        {
            base.OnCmpEnable();
            if (date != null)
            {
                date.text = DateTimeHelper.GetDateString(SingletonEntity<InterviewManager>.Instance.currentDay);
            }
        }
    }
}
