/*
 * Links timeline playback with the interview manager. One entry point runs the day's settlement;
 * the other pauses the director last started by PlayTimeline until the current conversation
 * finishes, then resumes it.
 */
using System.Collections;
using UnityEngine;
using GardeRen.Core.Singletons;

namespace ResumePlease.Interview
{
    public class InterviewSignalReceiver : MonoBehaviour
    {
        public static void ToSettlement()
        {
            SingletonEntity<InterviewManager>.Instance.Settlement();
        }

        public void WaitConversationComplete()
        {
            SingletonEntity<InterviewManager>.Instance.PlayableDirector.Pause();
            StartCoroutine(WaitConversationCompleteCoroutine());
        }

        private IEnumerator WaitConversationCompleteCoroutine()
        {
            while (!ConversationManager.Instance.conversationFinish) yield return null;
            SingletonEntity<InterviewManager>.Instance.PlayableDirector.Play();
        }
    }
}
