/*
 * Defines an unlock condition that completes when the spy scanner records a chosen character, and
 * its runtime component. Setup listens for interview enter and leave on GameManager. While an
 * interview is open, a handler on InterviewManager's spy events compares the reported character id
 * with the configured one. A match completes the condition and removes every subscription.
 */
using System;
using ResumePlease.Interview.Configs;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;

namespace ResumePlease.Interview.UTrigger
{
    [GardeRen.UTrigger.UTriggerCondition(path: "间谍扫描仪记录了某角色")]
    public class UnlockConditionSpyCharacter : GardeRen.UTrigger.UTriggerCondition
    {
        public InterviewCharacterSo character;
        public override int MaxProgressCount => 1;

        public override Type ComponentType()
        {
            return typeof(UnlockConditionSpyCharacterComponent);
        }

        public override string Label()
        {
            // With no character assigned, the id part is null and the label omits it.
            return "扫描仪记录了"+character?.config.GetID()+"角色";
        }
    }

    public class UnlockConditionSpyCharacterComponent : UTriggerConditionComponent
    {
        public new UnlockConditionSpyCharacter Condition => base.Condition as UnlockConditionSpyCharacter;

        public override void Setup(UTriggerCondition condition)
        {
            GameManager.Instance.Subscribe<Event_InterviewIn>(InterviewIn);
            GameManager.Instance.Subscribe<Event_InterviewOut>(InterviewOut);
        }

        private void InterviewIn(Event_InterviewIn _)
        {
            InterviewManager.Instance.Subscribe<Event_SpyCharacter>(ElectricShock);
        }

        private void InterviewOut(Event_InterviewOut o)
        {
            InterviewManager.Instance.UnSubscribe<Event_SpyCharacter>(ElectricShock);
        }

        void ElectricShock(Event_SpyCharacter character)
        {
            // The id is read directly from the event rather than from a character object.
            if (character.characterID == Condition.character.config.GetID())
            {
                Complete();
            }
        }

        public override void Complete()
        {
            base.Complete();
            GameManager.Instance.UnSubscribe<Event_InterviewIn>(InterviewIn);
            GameManager.Instance.UnSubscribe<Event_InterviewOut>(InterviewOut);
            InterviewManager.Instance.UnSubscribe<Event_SpyCharacter>(ElectricShock);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            GameManager.Instance.UnSubscribe<Event_InterviewIn>(InterviewIn);
            GameManager.Instance.UnSubscribe<Event_InterviewOut>(InterviewOut);
        }
    }
}
