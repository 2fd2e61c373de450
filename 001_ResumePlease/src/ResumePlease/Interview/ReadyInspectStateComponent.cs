/*
 * Registers the ReadyInspect state on the shared interview state machine. Update is handled as an
 * internal transition, so the state is never left. Trash and Hire both move to CharacterOut.
 * NextCharacter moves to ClearInterview only when its guard passes.
 */
using ResumePlease.Interview.Level;
using Stateless;

namespace ResumePlease.Interview
{
    public class ReadyInspectStateComponent : IntervciewStateMachineComponent
    {
        public override void Setup(params object[] initData)
        {
            base.Setup(initData);
            stateMachine.Configure(InterviewState.ReadyInspect)
                .OnEntry(ReadyInspectEntry)
                .OnExit(ReadyInspectExit)
                .InternalTransition(InterviewCommand.Update,(t)=>ReadyInspectUpdate())
                .Permit(InterviewCommand.Trash, InterviewState.CharacterOut)
                .Permit(InterviewCommand.Hire, InterviewState.CharacterOut)
                .PermitIf(InterviewCommand.NextCharacter, InterviewState.ClearInterview,()=>
                {
                    // The guard passes only for a special character whose special config unlocks
                    // the next button after hello.
                    var character = LevelManager.Instance.currentInterviewCharacter;
                    if (character.Config.special && character.Config.specialConfig.unlockNextButtonAfterHello)
                    {
                        // Evaluating the guard marks the current interview record as skipped
                        // before returning true, so the flag is a side effect of the check.
                        LevelManager.Instance.currentInterviewRecord.skip = true;
                        return true;
                    }
                    return false;
                });
        }
        void ReadyInspectUpdate()
        {
            
        }
        void ReadyInspectExit()
        {
            
        }

        private void ReadyInspectEntry()
        {
            
        }
    }
}
