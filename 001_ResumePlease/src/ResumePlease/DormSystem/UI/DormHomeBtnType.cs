/*
 * Home button kinds where None is 0 and Save is 5.
 */
namespace ResumePlease.DormSystem.UI
{
    /// <summary>
    /// 电脑主界面按钮类型
    /// </summary>
    public enum DormHomeBtnType
    {
        None,
        Bill,
        Shop,
        Mail,
        Forum,
        Save,
    }
}
