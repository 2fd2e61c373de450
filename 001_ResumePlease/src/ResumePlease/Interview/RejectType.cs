namespace ResumePlease.Interview
{
    /// <summary>
    /// 拒绝类型
    /// </summary>
    public enum RejectType
    {
        None = 0,
        NoReason = 1,
    }
}
