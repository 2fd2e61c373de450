/*
 * Trigger condition that completes once the saved active mail event ids contain the condition's
 * mail event id. It listens for dorm entry and exit on the game manager, subscribes to mail event
 * triggers on the dorm mail context while inside the dorm, and checks on entry and on each
 * trigger. Completing or being destroyed removes these subscriptions.
 */
using ResumePlease.DormSystem;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;

namespace ResumePlease.UTrigger.Conditions
{
    public class UTriggerConditionMaillEventComponent : UTriggerConditionComponent
    {
        public UTriggerConditionMaillEvent Condition => base.Condition as UTriggerConditionMaillEvent;

        public override void Setup(UTriggerCondition condition)
        {
            GameManager.Instance.Subscribe<Event_DormIn>(DormIn);
            GameManager.Instance.Subscribe<Event_DormOut>(DormOut);
        }

        private void DormOut(Event_DormOut obj)
        {
            // Leaving the dorm touches the mail context only when an instance exists.
            if (SingletonEntity<DormMailContext>.HasInstance() == false)
                return;
            DormMailContext.Instance?.UnSubscribe<Event_Dorm_MaillEventTrigger>(EventTrigger);
        }

        private void DormIn(Event_DormIn obj)
        {
            DormMailContext.Instance.Subscribe<Event_Dorm_MaillEventTrigger>(EventTrigger);
            // Checks on entry as well, so an event already active before entering completes at
            // once.
            Check();
        }

        private void EventTrigger(Event_Dorm_MaillEventTrigger obj)
        {
            Check();
        }

        private void Check()
        {
            if (GameSaveManager.Instance.GameData.mailActiveEventIds.Contains(Condition.maillEventID))
            {
                Complete();
            }
        }

        public override void Complete()
        {
            base.Complete();
            // Drops all subscriptions, so a completed condition ignores later dorm and mail
            // events.
            DormMailContext.Instance.UnSubscribe<Event_Dorm_MaillEventTrigger>(EventTrigger);
            GameManager.Instance.UnSubscribe<Event_DormIn>(DormIn);
            GameManager.Instance.UnSubscribe<Event_DormOut>(DormOut);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            GameManager.Instance?.UnSubscribe<Event_DormIn>(DormIn);
            GameManager.Instance?.UnSubscribe<Event_DormOut>(DormOut);
            // Each unsubscribe is guarded, since the managers or mail context may no longer exist
            // when this is destroyed.
            if (SingletonEntity<DormMailContext>.HasInstance())
                DormMailContext.Instance?.UnSubscribe<Event_Dorm_MaillEventTrigger>(EventTrigger);
        }
    }
}
