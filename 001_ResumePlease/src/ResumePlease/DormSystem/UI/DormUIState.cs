namespace ResumePlease.DormSystem.UI
{
    /// <summary>
    /// 宿舍UI状态枚举
    /// 分为 空闲状态、通知状态 、暂停状态  
    /// </summary>
    public enum DormUIState
    {
        Idle,
        Notification,
        Pause,
    }
}
