/*
 * Scene variants with explicit values, where Default is 0 and is the enum's default.
 */
namespace ResumePlease.UI
{
    /// <summary>
    /// 下班场景枚举  
    /// </summary>
    public enum AfterworkScene 
    {
        Default = 0,
        T91 = 1,
        K88 = 2,
    }
}
