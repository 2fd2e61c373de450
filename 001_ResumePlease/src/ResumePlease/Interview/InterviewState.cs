namespace ResumePlease.Interview
{
    public enum InterviewState
    {
        /// <summary>
        /// 唤醒
        /// </summary>
        Awake = 0,

        /// <summary>
        /// 开始状态
        /// </summary>
        Start = 1,

        /// <summary>
        /// 角色进入
        /// </summary>
        CharacterIn = 2,

        /// <summary>
        /// 角色离开
        /// </summary>
        CharacterOut = 3,

        /// <summary>
        /// 清除面试者
        /// </summary>
        ClearInterview = 4,

        /// <summary>
        /// 进行对话
        /// </summary>
        InConversation = 5,
        
        /// <summary>
        /// 准备开始检查
        /// </summary>
        ReadyInspect = 6,
        
        /// <summary>
        /// 最终状态
        /// </summary>
        End = 7,
    }
}
