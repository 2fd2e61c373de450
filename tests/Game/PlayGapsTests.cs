using ResumePlease;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    /// <summary>Parts the code offers that play reached only once the data (or the stand-in) let it: issue 20.</summary>
    public class PlayGapsTests
    {
        private const string Dorm = "UIPanelCanvas_Dorm/ResolutionSafeArea/Dorm(Clone)/";

        [Fact]
        public void Escape_in_the_dorm_sets_and_clears_the_pause()
        {
            TestWorld.Boot(TestWorld.SaveAt(1));
            var paused = new System.Collections.Generic.List<(bool, float)>();
            void Record() => paused.Add((PausedMenuScript.GameIsPaused, Time.timeScale));
            EngineLoop.onEndOfFrame += Record;
            string shown = TestWorld.Play("wait 1\nclick Continue\nwait 2\nclick Dialog\nkey escape\nshow\nkey escape\nwait 1\n");
            EngineLoop.onEndOfFrame -= Record;
            Assert.Contains(Dorm + "Pause/Resume [Button]", shown);
            Assert.Contains((true, 0f), paused);
            Assert.Equal((false, 1f), paused[^1]);
            Assert.Empty(TestWorld.Errors);
        }
    }
}
