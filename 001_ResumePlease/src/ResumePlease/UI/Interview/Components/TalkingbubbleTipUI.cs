/*
 * Shows its GameObject only while a conversation runs: hidden on awake, shown on each
 * conversation-start event and hidden on each finish event. The handlers stay registered while the
 * object is inactive, so it reappears on the next start.
 */
using ResumePlease.Interview;
using static ResumePlease.Interview.ConversationManager;

namespace ResumePlease.UI.Interview.Components
{
    public class TalkingbubbleTipUI : GameUIComponentBhv
    {
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            gameObject.SetActive(false);
            ConversationManager.Instance.Subscribe<Event_ConversationStart>(OnConversationStart);
            ConversationManager.Instance.Subscribe<Event_ConversationFinish>(OnConversationFinish);
        }

        void OnConversationFinish(Event_ConversationFinish finish)
        {
            gameObject.SetActive(false);
        }

        void OnConversationStart(Event_ConversationStart start)
        {
            gameObject.SetActive(true);
        }
    }
}
