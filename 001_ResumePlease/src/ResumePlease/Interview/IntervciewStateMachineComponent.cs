/*
 * Binds InterviewState and InterviewCommand as the state machine types for interview state
 * components.
 */
using Stateless;
using GardeRen.StateMachine;

namespace ResumePlease.Interview
{
    public class IntervciewStateMachineComponent : StateMachineComponent<InterviewState, InterviewCommand>
    {

    }
}
