/*
 * Defines an unlock condition that completes when a chosen character is rejected, optionally only
 * for a specific inspect point, and its runtime component. The component listens for interview
 * enter and leave on GameManager. While inside an interview, it listens to LevelManager's
 * operation events. Each operation record supplies the character, the result type and the inspect
 * point used by the check.
 */
using System;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Level;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;

namespace ResumePlease.Interview.UTrigger
{
    [GardeRen.UTrigger.UTriggerCondition(path: "拒绝了某个角色")]
    public class UnlockConditionTrashCharacter : GardeRen.UTrigger.UTriggerCondition
    {
        public InterviewCharacterSo character;
        /// <summary>
        /// When this is false, pointType is ignored and any rejection of the character counts.
        /// </summary>
        public bool customPointType;
        public InspectPointType pointType;
        public override int MaxProgressCount => 1;

        public override Type ComponentType()
        {
            return typeof(UnlockConditionTrashCharacterComponent);
        }

        public override string Label()
        {
            return "因为某个理由拒绝了某个角色";
        }
    }

    public class UnlockConditionTrashCharacterComponent : UTriggerConditionComponent
    {
        public new UnlockConditionTrashCharacter Condition => base.Condition as UnlockConditionTrashCharacter;

        public override void Setup(UTriggerCondition condition)
        {
            GameManager.Instance.Subscribe<Event_InterviewIn>(InterviewIn);
            GameManager.Instance.Subscribe<Event_InterviewOut>(InterviewOut);
        }

        private void InterviewIn(Event_InterviewIn intewview)
        {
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
            var character = @event.record.character;
            var point = @event.record.pointType;
            // Records for other characters return here before the result type is inspected.
            if (character.Config.GetID() != Condition.character.config.GetID()) return;
            // PerfectionTrash, FaultTrash and FaultTrashWithInspectPoint count as rejections.
            if (@event.record.resultType== InterviewRecord.ResultType.PerfectionTrash
                || @event.record.resultType == InterviewRecord.ResultType.FaultTrash
                || @event.record.resultType == InterviewRecord.ResultType.FaultTrashWithInspectPoint)
            {
                // Example: with customPointType on and pointType set to P, a FaultTrash record
                // whose point is P completes. A record with a different point leaves the condition
                // waiting for a later rejection.
                if (Condition.customPointType)
                {
                    if (Condition.pointType == point)
                    {
                        Complete();
                    }
                }
                else
                {
                    Complete();
                }
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            GameManager.Instance.UnSubscribe<Event_InterviewIn>(InterviewIn);
            GameManager.Instance.UnSubscribe<Event_InterviewOut>(InterviewOut);
            // The LevelManager handler is detached here only when an InterviewManager instance
            // exists.
            if (SingletonEntity<InterviewManager>.HasInstance())
                LevelManager.Instance.UnSubscribe<Event_InterviewOperate>(InterviewOperate);
        }
    }
}
