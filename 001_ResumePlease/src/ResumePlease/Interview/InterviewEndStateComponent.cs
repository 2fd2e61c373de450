namespace ResumePlease.Interview
{
    /// <summary>
    /// 结束面试状态
    /// </summary>
    public class InterviewEndStateComponent : IntervciewStateMachineComponent
    {
    }
}
