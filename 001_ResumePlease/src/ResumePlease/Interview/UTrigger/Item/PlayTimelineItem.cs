/*
 * On completion, asks InterviewManager to play the timeline with the configured id; the label
 * shows that id after its fixed prefix.
 */
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;

namespace ResumePlease.Interview.UTrigger.Item
{
    [UTriggerItem("播放Timeline", UTriggerItemAttribute.ItemGroup.Init)]
    public class PlayTimelineItem : UTriggerItem
    {
        public string id;

        public bool waitForDialogComplete = true;
        public override string Label()
        {
            return $"播放Timeline" + id;
        }

        public override void OnComplete()
        {
            base.OnComplete();
            SingletonEntity<InterviewManager>.Instance.PlayTimeline(id);
        }
    }
}
