/*
 * Handles the CharacterIn state. On entry it takes the next character from the level and marks the
 * interview manager as interviewing. It starts the level clock if it is not running, announces the
 * arrival, and at once fires ReadyInspect, so the machine moves on without waiting for input.
 */
using GardeRen.Core;
using GardeRen.Core.Singletons;
using ResumePlease.Interview.Level;

namespace ResumePlease.Interview
{
    public class InterviewCharacterInStateComponent : IntervciewStateMachineComponent
    {
        public override void Setup(params object[] initData)
        {
            base.Setup(initData);

            stateMachine.Configure(InterviewState.CharacterIn)
                .OnEntry(CharacterInEntry)
                .OnExit(CharacterInExit)
                .Permit(InterviewCommand.ReadyInspect, InterviewState.ReadyInspect)
                .InternalTransition(InterviewCommand.Update, (t) => CharacterInUpdate());
        }

        private void CharacterInUpdate()
        {

        }

        private void CharacterInEntry()
        {
            CharacterEntity characterEntity = LevelManager.Instance.NextCharacter();
            SingletonEntity<InterviewManager>.Instance.InterviewingCharacter = true;

            if (!LevelManager.Instance.OnTheClock)
            {
                LevelManager.Instance.StartClock();
            }

            LevelManager.Instance.Publish(new Event_InterviewCharacterIn(characterEntity));
            characterEntity.InInterview();
            // Fired from inside the entry action, so CharacterIn is only a pass-through state;
            // every step above must be done before the move to ReadyInspect.
            stateMachine.Fire(InterviewCommand.ReadyInspect);
        }

        private void CharacterInExit()
        {

        }
    }
}
