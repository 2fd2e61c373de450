namespace ResumePlease.Interview
{
    /// <summary>
    /// 绩效评级枚举
    /// </summary>
    public enum SettlementRatingEnum
    {
        /// <summary>
        /// 超过业务目标
        /// </summary>
        A = 0,
        /// <summary>
        /// 达到业务目标
        /// </summary>
        B = 1,
        /// <summary>
        /// 基本完成任务
        /// </summary>
        C = 2,
        /// <summary>
        /// 未完成任务
        /// </summary>
        D = 3,
    }
}
