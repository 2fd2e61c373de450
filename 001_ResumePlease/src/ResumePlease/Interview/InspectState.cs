namespace ResumePlease.Interview
{
    /// <summary>
    /// 检查状态
    /// </summary>
    public enum InspectState
    {
        /// <summary>
        /// 基础
        /// </summary>
        Basic,

        /// <summary>
        /// 关于QA
        /// </summary>
        QA,

        /// <summary>
        /// 账户计分状态
        /// </summary>
        Score,

        /// <summary>
        /// 终点处检查
        /// </summary>
        SPYCheck,
    }

    /// <summary>
    /// 检查状态变更回调委托
    /// </summary>
    public delegate void InspectStateChanged(InspectState oldState, InspectState newState);
}
