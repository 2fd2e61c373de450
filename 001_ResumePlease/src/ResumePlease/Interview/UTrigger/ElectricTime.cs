/*
 * Defines an unlock condition that completes after a chosen character is shocked a set number of
 * times between interview operations, and its runtime component. While an interview is open, the
 * component counts shock events from InterviewManager and resets its count on each interview
 * operation reported by LevelManager. Completion removes every subscription.
 */
using System;
using ResumePlease.Interview.Level;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;

namespace ResumePlease.Interview.UTrigger
{
    [GardeRen.UTrigger.UTriggerCondition(path: "电击一个人多次")]
    public class UnlockConditionElectricTime : GardeRen.UTrigger.UTriggerCondition
    {
        public Configs.InterviewCharacterSo character;
        public override int MaxProgressCount => 1;
        /// <summary>
        /// The required shock count. Progress is still reported as a single step.
        /// </summary>
        public int times = 1;
        
        public override Type ComponentType()
        {
            return typeof(UnlockConditionElectricTimeComponent);
        }

        public override string Label()
        {
            return $"电击了{character?.name} {times} 次";
        }
    }

    public class UnlockConditionElectricTimeComponent : UTriggerConditionComponent
    {
        public new UnlockConditionElectricTime Condition => base.Condition as UnlockConditionElectricTime;
        /// <summary>
        /// Counts shocks since the last interview operation. Leaving an interview does not reset
        /// it.
        /// </summary>
        private int currentTimes;
        

        public override void Setup(UTriggerCondition condition)
        {
            GameManager.Instance.Subscribe<Event_InterviewIn>(InterviewIn);
            GameManager.Instance.Subscribe<Event_InterviewOut>(InterviewOut);
        }

        private void InterviewIn(Event_InterviewIn _)
        {
            InterviewManager.Instance.Subscribe<Event_ElectricShock>(ElectricShock);
            LevelManager.Instance.Subscribe<Event_InterviewOperate>(InterviewOperate);
        }

        private void InterviewOut(Event_InterviewOut o)
        {
            InterviewManager.Instance.UnSubscribe<Event_ElectricShock>(ElectricShock);
            LevelManager.Instance.UnSubscribe<Event_InterviewOperate>(InterviewOperate);
        }

        public override void Complete()
        {
            base.Complete();
            GameManager.Instance.UnSubscribe<Event_InterviewIn>(InterviewIn);
            GameManager.Instance.UnSubscribe<Event_InterviewOut>(InterviewOut);
            InterviewManager.Instance.UnSubscribe<Event_ElectricShock>(ElectricShock);
            LevelManager.Instance.UnSubscribe<Event_InterviewOperate>(InterviewOperate);
        }

        void ElectricShock(Event_ElectricShock shock)
        {
            // The shock event's data is not read. The character comes from LevelManager's current
            // interview character, so a shock counts toward whoever is being interviewed when it
            // fires.
            if (LevelManager.Instance.currentInterviewCharacter.Config.GetID() == Condition.character.Config.GetID())
            {
                currentTimes++;
                // Example with times = 3: two shocks, then an operation, then one shock give
                // counts 2, 0, 1, so the condition stays pending. Three shocks in a row reach 3
                // and complete it. A times of 0 or less completes on the first matching shock.
                if (currentTimes >= Condition.times)
                {
                    Complete();
                }
            }
        }

        void InterviewOperate(Event_InterviewOperate operate)
        {
            currentTimes = 0;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            GameManager.Instance.UnSubscribe<Event_InterviewIn>(InterviewIn);
            GameManager.Instance.UnSubscribe<Event_InterviewOut>(InterviewOut);
        }
    }
}
