/*
 * Mail event kinds start at 1, AddMoney 1 through CompleteAchievement 5, leaving 0 unnamed.
 */
namespace ResumePlease.DormSystem.Config.MailEvent
{
    public enum MailEventEnum
    {
        AddMoney = 1,
        SubtractMoney,
        ActiveMailEvent,
        OpenUIPrefab,
        CompleteAchievement
    }
}
