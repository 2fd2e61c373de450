/*
 * Completes an unlock condition once any character listed in the condition is trashed. Setup
 * listens for the start and end of interviews on GameManager. During an interview it also listens
 * for interview operations on LevelManager. A trash result for a listed character completes the
 * condition and removes every subscription; OnDestroy removes them as well.
 */
using ResumePlease.Interview.Level;
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;
namespace ResumePlease.Interview.UTrigger
{
    public class UnlockConditionTrashManyCharacterComponent : UTriggerConditionComponent
    {
        /// <summary>
        /// The as-cast gives null if the base condition is of another type.
        /// </summary>
        public UnlockConditionTrashManyCharacter Condition => base.Condition as UnlockConditionTrashManyCharacter;


        /// <summary>
        /// Operations are counted only between an interview-in event and the matching interview-out
        /// event.
        /// </summary>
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
            // Completion happens inside an operation event during an interview, so the operation
            // listener is removed here instead of waiting for InterviewOut.
            LevelManager.Instance.UnSubscribe<Event_InterviewOperate>(InterviewOperate);
        }

        private void InterviewOperate(Event_InterviewOperate @event)
        {
            var character = @event.record.character;
            // Characters are matched by config ID; Find returns null when no listed character
            // matches, and the event is then ignored.
            if (
                Condition.character.Find(item => item.config.GetID() == character.Config.GetID()) !=
                null)
            {
                // Only these three trash results count; any other result leaves the condition
                // pending.
                if (@event.record.resultType == InterviewRecord.ResultType.PerfectionTrash ||
                    @event.record.resultType == InterviewRecord.ResultType.FaultTrash ||
                    @event.record.resultType == InterviewRecord.ResultType.FaultTrashWithInspectPoint)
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
            if (SingletonEntity<InterviewManager>.HasInstance())
                LevelManager.Instance.UnSubscribe<Event_InterviewOperate>(InterviewOperate);
        }
    }
}
