/*
 * Defines an unlock condition that completes when any one character from a list is hired, and its
 * runtime component. Entering an interview attaches a handler to LevelManager's operation events,
 * and leaving detaches it. Each operation record is checked for list membership and then for a
 * hire result. Completion removes all three subscriptions.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Level;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;

namespace ResumePlease.Interview.UTrigger
{
    [GardeRen.UTrigger.UTriggerCondition(path: "录用了多个角色中任意一个")]
    public class UnlockConditionHireManyCharacter : GardeRen.UTrigger.UTriggerCondition
    {
        /// <summary>
        /// Entries are matched by config id, so listing a character twice adds nothing. An empty
        /// list never matches.
        /// </summary>
        public List<InterviewCharacterSo> character;
        public override int MaxProgressCount => 1;

        public override Type ComponentType()
        {
            return typeof(UnlockConditionHireManyCharacterComponent);
        }

        public override string Label()
        {
            return "因为某个理由录用了某些角色中的任意一个";
        }
    }

    public class UnlockConditionHireManyCharacterComponent : UTriggerConditionComponent
    {
        public new UnlockConditionHireManyCharacter Condition => base.Condition as UnlockConditionHireManyCharacter;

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
            var so = @event.record.character;
            // List.Find returns the first match or null, so a non-null result means the record's
            // character is in the list. Example: with a list holding A and B, a FaultHire record
            // for B completes, while a trash result for A does not.
            if (Condition.character.Find(item => item.config.GetID() == so.Config.GetID()) != null)
            {
                // These are the same three hire results that the single-character hire condition
                // accepts.
                if (@event.record.resultType == InterviewRecord.ResultType.PerfectionHire
                    || @event.record.resultType == InterviewRecord.ResultType.FaultHire
                    || @event.record.resultType == InterviewRecord.ResultType.InspectAndHire)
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
        }
    }
}
