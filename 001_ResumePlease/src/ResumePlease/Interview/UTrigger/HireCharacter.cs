/*
 * Defines an unlock condition that completes when a chosen character is hired, and its runtime
 * component. The component subscribes to interview enter and leave on GameManager. Inside an
 * interview, it listens to LevelManager's interview operation events. Each operation carries a
 * record whose character and result type are checked, and completion removes all three
 * subscriptions.
 */
using System;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Level;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;

namespace ResumePlease.Interview.UTrigger
{
    [GardeRen.UTrigger.UTriggerCondition(path: "录用了某个角色")]
    public class UnlockConditionHireCharacter : GardeRen.UTrigger.UTriggerCondition
    {
        public InterviewCharacterSo character;
        public override int MaxProgressCount => 1;

        public override Type ComponentType()
        {
            return typeof(UnlockConditionHireCharacterComponent);
        }

        public override string Label()
        {
            // The label is fixed text and does not name the character.
            return "因为某个理由录用了某个角色";
        }
    }

    public class UnlockConditionHireCharacterComponent : UTriggerConditionComponent
    {
        public new UnlockConditionHireCharacter Condition => base.Condition as UnlockConditionHireCharacter;

        public override void Setup(UTriggerCondition condition)
        {
            GameManager.Instance.Subscribe<Event_InterviewIn>(InterviewIn);
            GameManager.Instance.Subscribe<Event_InterviewOut>(InterviewOut);
        }

        private void InterviewIn(Event_InterviewIn intewview)
        {
            // The handler is attached on each interview entry and detached on leaving, so
            // operations outside an interview are not seen.
            LevelManager.Instance.Subscribe<Event_InterviewOperate>(InterviewOperate);
        }

        private void InterviewOut(Event_InterviewOut @out)
        {
            LevelManager.Instance.UnSubscribe<Event_InterviewOperate>(InterviewOperate);
        }

        public override void Complete()
        {
            base.Complete();
            GameManager.Instance.UnSubscribe<Event_InterviewIn>(InterviewIn);
            GameManager.Instance.UnSubscribe<Event_InterviewOut>(InterviewOut);
            LevelManager.Instance.UnSubscribe<Event_InterviewOperate>(InterviewOperate);
        }

        private void InterviewOperate(Event_InterviewOperate @event)
        {
            // A condition with no character throws on the first operation event, not at Setup.
            if (Condition.character == null)
            {
                throw new Exception(EntityID + " 条件中的角色为空");
            }
            
            // Operations on any other character return here before the result is examined.
            if (@event.record.character.Config.GetID() != Condition.character.config.GetID()) return;
            // PerfectionHire, FaultHire and InspectAndHire count as a hire. Any other result
            // leaves the condition pending.
            if (@event.record.resultType== InterviewRecord.ResultType.PerfectionHire
                || @event.record.resultType == InterviewRecord.ResultType.FaultHire
                || @event.record.resultType == InterviewRecord.ResultType.InspectAndHire)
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
