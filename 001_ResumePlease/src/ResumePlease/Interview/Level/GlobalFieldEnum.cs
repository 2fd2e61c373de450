/*
 * Global field keys where None is 0, then the image at 1 and the date at 2.
 */
namespace ResumePlease.Interview.Level
{
    public enum GlobalFieldEnum
    {
        None = 0,
        CharacterHeadImg = 1, // 角色头像
        CurrentDate = 2, // 当前日期
    }
}
