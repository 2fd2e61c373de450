namespace ResumePlease.Interview.Configs
{
    public enum FaultEnum
    {
        /// <summary>
        /// 证明文件类型
        /// </summary>
        DocumentFault = 100,
	}
    
    /// <summary>
    /// 文档类型错误
    /// </summary>
    public enum DocumentFaultType
    {
        FieldFault = 100,
    }
    
    /// <summary>
    /// 文档字段错误类型
    /// </summary>
    public enum DocumentFieldFaultType
    {
        Random = 100,
        Custom = 200,
    }
    
    /// <summary>
    /// 工作内容错误
    /// </summary>
    public enum WorkContentFaultType
    {
        /// <summary>
        /// 无错误
        /// </summary>
        None = 0,
        /// <summary>
        /// 工作内容描述错误
        /// </summary>
        WorkContentDescriptionFault = 100,
    }
    
    /// <summary>
    /// 宿舍楼层
    /// </summary>
    public enum DormTierEnum
    {
        /// <summary>
        /// 默认
        /// </summary>
        Default,
        
        /// <summary>
        /// 城市
        /// </summary>
        City,
    }
}
