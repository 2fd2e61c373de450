using System.Collections.Generic;
using ResumePlease;
using ResumePlease.Statistic;
using VallaLio;
using Xunit;

namespace Tests.Game
{
    public class StatisticsTests
    {
        [Fact]
        public void Statistics_the_game_sets_persist_and_the_achievements_it_unlocks_are_configured()
        {
            string save = TestWorld.Boot();
            TestWorld.Play("wait 1\n");
            // as the demo's assessment and the day's settlement set them
            GameStatisticManager.Instance.SetStatistic(GameStatisticType.DemoEnd, 1);
            GameStatisticManager.Instance.SetDayStatistic(7, 5, 100);

            TestWorld.Boot(save);
            TestWorld.Play("wait 1\n");
            Assert.Equal(new Dictionary<string, int> { ["StartGame"] = 1, ["DemoEnd"] = 1, ["Day7Count"] = 5, ["Day7Player"] = 1, ["SumSalary"] = 100 },
                GameSaveManager.Instance.PlayerData.statisticData.statisticData);
            foreach (var id in new[] { "Achievement_1006", "Achievement_1007", "Achievement_1011", "Achievement_1012" })
                Assert.True(GameService.achievement.UnlockAchievement(GameConfigManager.Instance.achievementDict[id].GetAchievementBase()));
            Assert.Empty(TestWorld.Errors);
        }
    }
}
