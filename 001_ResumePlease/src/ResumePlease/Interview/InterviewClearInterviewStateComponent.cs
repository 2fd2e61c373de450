/*
 * Handles ClearInterview, the step between two characters. Its entry action fires NextCharacter
 * toward CharacterIn, then clears the folder's custom document instances and sends the current
 * character out of the interview.
 */
using GardeRen.Core;
using GardeRen.Core.Singletons;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Level;

namespace ResumePlease.Interview
{
    public class InterviewClearInterviewStateComponent : IntervciewStateMachineComponent
    {

        public override void Setup(params object[] initData)
        {
            base.Setup(initData);

            stateMachine.Configure(InterviewState.ClearInterview)
                .OnEntry(ClearInterviewEntry)
                .OnExit(CharacterOutExit)
                .Permit(InterviewCommand.NextCharacter, InterviewState.CharacterIn)
                .InternalTransition(InterviewCommand.Update, (t) =>
                {

                });
        }


        private void ClearInterviewEntry()
        {
            // 清除文档管理器
            stateMachine.Fire(InterviewCommand.NextCharacter);
            // Cleanup of the finished interview: custom documents are cleared from the shared
            // folder and the character is told to leave, both after NextCharacter has been fired.
            InterviewManager.Instance.documentFolder.ClearCustomDocumentInstances();
            LevelManager.Instance.currentInterviewCharacter.OutInterview();
        }

        private void CharacterOutExit()
        {

        }
    }
}
