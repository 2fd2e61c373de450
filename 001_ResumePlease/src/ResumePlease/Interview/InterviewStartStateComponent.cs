/*
 * Configures the Start state, which the machine enters through LetsGo from Awake. Its entry, exit
 * and update handlers do nothing, and only NextCharacter leads on, to CharacterIn, where the first
 * character is brought in.
 */
using GardeRen.Core;
using GardeRen.Core.Singletons;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Level;

namespace ResumePlease.Interview
{
    public class InterviewStartStateComponent : IntervciewStateMachineComponent
    {
        public override void Setup(params object[] initData)
        {
            base.Setup(initData);

            stateMachine.Configure(InterviewState.Start)
                .OnEntry(StartEntry)
                .OnExit(StartExit)
                .Permit(InterviewCommand.NextCharacter, InterviewState.CharacterIn)
                .InternalTransition(InterviewCommand.Update, (t) => StartUpdate());
        }

        private void StartUpdate()
        {

        }

        private void StartExit()
        {

        }

        private void StartEntry()
        {
        }
    }
}
