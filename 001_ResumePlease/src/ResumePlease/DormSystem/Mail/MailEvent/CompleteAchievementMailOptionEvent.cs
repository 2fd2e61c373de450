/*
 * Defines the CompleteAchievement option event and its config, which holds an achievement asset.
 * Invoking the event passes that achievement's base data to the game service's unlock call, and
 * the event can always be invoked.
 */
using System;
using ResumePlease.DormSystem.Config.MailEvent;
using GardeRen4unity.Configs;

namespace ResumePlease.DormSystem.Mail.MailEvent
{
    [Serializable]
    [MailEventConfig(MailEventEnum.CompleteAchievement)]
    public class CompleteAchievementMailOptionEventConfig : BaseMailOptionEventConfig
    {
        public AchievementSo achievement;
    }

    [MailEvent(MailEventEnum.CompleteAchievement)]
    public class CompleteAchievementMailOptionEvent : BaseMailOptionEvent<CompleteAchievementMailOptionEventConfig>
    {
        public override bool CanInvoke()
        {
            return true;
        }

        protected override void OnInvoke()
        {
            VallaLio.GameService.achievement.UnlockAchievement(config.achievement.config.GetAchievementBase());
        }
    }
}
