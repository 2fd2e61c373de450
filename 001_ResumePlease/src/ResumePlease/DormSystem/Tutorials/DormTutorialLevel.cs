namespace ResumePlease.DormSystem.Tutorials
{
    /// <summary>
    /// 教程关卡枚举
    /// </summary>
    public enum DormTutorialLevel
    {
        /// <summary>
        /// 第一天
        /// </summary>
        Day1,
    }
}
