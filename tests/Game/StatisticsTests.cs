/*
 * Swaps GameService's private achievement and statistics back ends for recording subclasses by
 * reflection. The tests then check both what reaches those back ends and what the saved player
 * data keeps after another boot. The first test plays day 1 with three hires through the
 * settlement; the second calls GameStatisticManager directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ResumePlease;
using ResumePlease.Statistic;
using VallaLio;
using Xunit;

namespace Tests.Game
{
    public class StatisticsTests
    {
        /// <summary>The platform's achievement back end, recording what reaches it (the DRM-free one keeps nothing).</summary>
        private class RecordingAchievements : GameService_Achievement
        {
            /// <summary>
            /// Holds each identifier in the order UnlockAchievement is called; returning true
            /// reports success to the caller.
            /// </summary>
            public readonly List<string> unlocked = new();
            public override bool UnlockAchievement(AchievementBase achievement)
            {
                unlocked.Add(achievement.steamIdentifier);
                return true;
            }
        }

        /// <summary>The platform's statistics back end, recording what reaches it.</summary>
        private class RecordingStats : DrmFreeService_Stats
        {
            /// <summary>
            /// Holds each name and value in the order SetStatistic is called, duplicates kept.
            /// </summary>
            public readonly List<(string, int)> sent = new();
            public override void SetStatistic(string statName, int value) => sent.Add((statName, value));
        }

        [Fact]
        public void A_day_of_hires_only_unlocks_its_achievement_and_the_day_statistics_persist()
        {
            string save = TestWorld.Boot();
            var achievements = new RecordingAchievements();
            // Must run before the day is played, so every unlock during it goes to the recorder.
            typeof(GameService).GetField("_achievement", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(GameService.instance, achievements);
            TestWorld.Play(TestWorld.NewGame() + TestWorld.OpeningToInterview + TestWorld.Applicant("Hire") + TestWorld.Applicant("Hire") + TestWorld.Applicant("Hire")
                + "wait 200\nclick Next\nwait 3\nhold SecondaryPanel/Left/End 1\nwait 3\n");
            Assert.Equal(new[] { "Achievement_1006" }, achievements.unlocked);

            TestWorld.Boot(save);
            TestWorld.Play("wait 1\n");
            var statistics = GameSaveManager.Instance.PlayerData.statisticData.statisticData;
            // Read from the player data after a fresh boot, so these are the persisted values.
            Assert.Equal((1, 1, 5), (statistics["Day1Count"], statistics["Day1Player"], statistics["SumSalary"]));
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void The_later_days_and_the_demo_end_statistics_persist_too()
        {
            string save = TestWorld.Boot();
            TestWorld.Play("wait 1\n");
            // as the demo's assessment and the day's settlement set them
            GameStatisticManager.Instance.SetStatistic(GameStatisticType.DemoEnd, 1);
            var stats = new RecordingStats();
            typeof(GameService).GetField("_statsService", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(GameService.instance, stats);
            GameStatisticManager.Instance.SetDayStatistic(7, 5, 100);
            // a replay of the day with fewer hires keeps the best count, and so does the platform
            GameStatisticManager.Instance.SetDayStatistic(7, 3, 50);
            Assert.Equal(("Day7Count", 5), stats.sent.Last(s => s.Item1 == "Day7Count"));

            TestWorld.Boot(save);
            TestWorld.Play("wait 1\n");
            var statistics = GameSaveManager.Instance.PlayerData.statisticData.statisticData;
            Assert.Equal((1, 5, 1), (statistics["DemoEnd"], statistics["Day7Count"], statistics["Day7Player"]));
            Assert.Empty(TestWorld.Errors);
        }
    }
}
