/*
 * Defines an unlock condition that completes when a chosen interview character finishes its hello
 * conversation, and its runtime component. Setup subscribes to interview enter and leave events on
 * GameManager. Entering an interview attaches a handler to InterviewManager's hello-complete
 * event, and leaving detaches it, so the check runs only while an interview is open. A matching
 * character completes the condition, which then removes all three subscriptions.
 */
using System;
using ResumePlease.Interview.Configs;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;

namespace ResumePlease.Interview.UTrigger
{
    [GardeRen.UTrigger.UTriggerCondition(path: "某个角色播放完hello对话")]
    public class UnlockConditionCharacterPlayHelloComplete : GardeRen.UTrigger.UTriggerCondition
    {
        public InterviewCharacterSo character;
        public override int MaxProgressCount => 1;

        public override Type ComponentType()
        {
            return typeof(UnlockConditionCharacterPlayHelloCompleteComponent);
        }

        public override string Label()
        {
            // The label is fixed text and does not include the configured character.
            return "某个角色播放完hello对话";
        }
    }

    public class UnlockConditionCharacterPlayHelloCompleteComponent : UTriggerConditionComponent
    {
        public new UnlockConditionCharacterPlayHelloComplete Condition => base.Condition as UnlockConditionCharacterPlayHelloComplete;
        

        public override void Setup(UTriggerCondition condition)
        {
            GameManager.Instance.Subscribe<Event_InterviewIn>(InterviewIn);
            GameManager.Instance.Subscribe<Event_InterviewOut>(InterviewOut);
        }

        private void InterviewIn(Event_InterviewIn intewview)
        {
            // The handler is reattached on every interview entry, so it is bound to whichever
            // InterviewManager instance is current then.
            InterviewManager.Instance.Subscribe<Event_InterviewCharacterCompleteHelloConversion>(HelloComplete);
        }

        private void InterviewOut(Event_InterviewOut @out)
        {
            InterviewManager.Instance.UnSubscribe<Event_InterviewCharacterCompleteHelloConversion>(HelloComplete);
        }

        public override void Complete()
        {
            base.Complete();
            GameManager.Instance.UnSubscribe<Event_InterviewIn>(InterviewIn);
            GameManager.Instance.UnSubscribe<Event_InterviewOut>(InterviewOut);
            InterviewManager.Instance.UnSubscribe<Event_InterviewCharacterCompleteHelloConversion>(HelloComplete);
        }

        private void HelloComplete(Event_InterviewCharacterCompleteHelloConversion conversion)
        {
            // Characters are compared by config id, so any event whose character shares the
            // configured id counts.
            if (conversion.character.Config.GetID() == Condition.character.Config.GetID())
            {
                Complete();
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            GameManager.Instance.UnSubscribe<Event_InterviewIn>(InterviewIn);
            GameManager.Instance.UnSubscribe<Event_InterviewOut>(InterviewOut);
        }
    }
}
