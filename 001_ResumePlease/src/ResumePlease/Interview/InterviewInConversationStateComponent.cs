/*
 * A state component added by the interview state machine entity, with no configuration of its own.
 */
namespace ResumePlease.Interview
{
    public class InterviewInConversationStateComponent : IntervciewStateMachineComponent
    {
    }
}
