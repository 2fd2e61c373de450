/*
 * Wires the Button's click to publish UIEvent_SecondaryRightPanelSetState on InterviewManager,
 * leaving the panel's response to that event's subscribers.
 */
using ResumePlease.Interview;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.Interview.Components
{
    public class NewsUIButton : GameUIComponentBhv
    {
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            GetComponent<Button>().onClick.AddListener(OnClickNewsButton);
        }

        public void OnClickNewsButton()
        {
            InterviewManager.Instance.Publish(new UIEvent_SecondaryRightPanelSetState());
        }
    }
}
