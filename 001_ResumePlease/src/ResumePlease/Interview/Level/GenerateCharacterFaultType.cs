namespace ResumePlease.Interview.Level
{
    public enum GenerateCharacterFaultType
    {
        None = 0, 

        /// <summary>
        /// 需求故障
        /// </summary>
        Requirement = 100,
        
        /// <summary>
        /// 错误模板
        /// </summary>
        FaultTemplate = 200,

        /// <summary>
        /// 问题
        /// </summary>
        QA = 300,
    }
}
