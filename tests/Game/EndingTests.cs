/*
 * Covers how a run ends. The tests take the TE1 job-hop path from a new game and force endings
 * through GameManager.EndGame on a run that FinalDaysTests.StartedRun sets up. They also play the
 * interview after the credits and check the accuracy rating, each ending's scene config and the
 * endings the dorm's bed picks on day 6. The sleep tests write their save with CoverCurrentSolt
 * and boot from persistentDataPath, so Continue loads the state they set. Asserts read PlayerData
 * for endings reached and levels cleared, and GameData or the active scene for what follows.
 */
using System.Linq;
using ResumePlease;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Game
{
    public class EndingTests
    {
        private const string Menu = "UIPanelCanvas_Start/ResolutionSafeArea/Start(Clone)/Menu/";
        private const string Gallery = "UIPanelCanvas_CGPanel/ResolutionSafeArea/CGPanel(Clone)/Entries/CGEntry(Clone)";
        /// <summary>
        /// Repeats a click followed by a wait n times; for example Clicks("Dialog", 2, 1) gives
        /// "click Dialog\nwait 1\n" twice.
        /// </summary>
        private static string Clicks(string path, int n, float wait = 3) => string.Concat(Enumerable.Repeat($"click {path}\nwait {wait}\n", n));

        [Fact]
        public void The_job_hop_ends_the_run_in_TE1_whose_CG_the_gallery_then_lists_and_a_new_game_keeps_the_level()
        {
            // The save path Boot returns is kept so the second boot below reuses the same storage.
            string save = TestWorld.Boot();
            // Hires, trashes and hires on day 1, ends the day, then takes JobHop instead of
            // NextDay. It advances the offer's dialogs, accepts with Option2, plays the ending and
            // credits, returns to the title and opens the CG gallery.
            string shown = TestWorld.Play(TestWorld.NewGame() + TestWorld.OpeningToInterview + TestWorld.Applicant("Hire") + TestWorld.Applicant("Trash") + TestWorld.Applicant("Hire")
                + "wait 200\nclick Next\nwait 3\nhold SecondaryPanel/Left/End 1\nwait 3\nclick JobHop\nwait 4\nshow\n" + Clicks("Dialog", 3)
                + "show\n" + Clicks("Dialog", 2, 1) + "click Option2\nwait 3\n" + Clicks("Dialog", 4, 1) + "wait 8\nshow\nclick BackToMain\nwait 3\nclick CG\nshow\n");
            Assert.Contains("FinalEnd_JobHop(Clone)/Dialog/Text \"Our firm pays double and nobody screens the screeners. Interested?\"", shown);
            Assert.Contains("Ending3(Clone)/Dialog/Text \"The corner office is yours now. The view is the same car park.\"", shown);
            Assert.Contains("Ending3(Clone)/Credits/End/BackToMain [Button] \"Back to title\"", shown);
            // The statistics line matches the run above: 3 interviewed, 2 hired and 1 rejected.
            Assert.Contains("Ending3(Clone)/Credits/Statistics \"Interviewed 3, hired 2, rejected 1, mistakes 1, shocked 0, earned 10p, rating", shown);
            // An unlocked entry has an empty label and shows the ending's CG image, while the
            // other entries read Locked.
            Assert.Contains(Gallery + " [Button] \"\"\n" + Gallery + "/CG [Image] CG_Ending3_1", shown);
            Assert.Contains(Gallery + " [Button] \"Locked\"", shown);
            var player = GameSaveManager.Instance.PlayerData;
            // TE1 was reached once, and clearing the game set the cleared level to 2.
            Assert.Equal((1, true, 2), (player.statisticData.endingData[GameEndingEnum.TE1], player.hasClearedGame, player.clearedMaxLevel));

            TestWorld.Boot(save);
            // A new game on the same storage offers KeepLevel, which carries the cleared level
            // into the new run's GameData.
            TestWorld.Play("wait 1\nclick NewGame\nclick KeepLevel\nclick Normal\nwait 3\n");
            Assert.Equal(2, GameSaveManager.Instance.GameData.level);
            Assert.Empty(TestWorld.Errors);
        }

        /// <summary>An ending the dorm's CheckEnding, the bills or the assessment end with, from GameManager.EndGame as they call it.</summary>
        [Theory]
        [InlineData(GameEndingEnum.mentalBreakdown, "click Continue\nwait 3\nclick Continue\nwait 1\nshow\nclick OK\n", "Ending2LayOff(Clone)/Story/Popup/Text \"You have been let go.\"")]
        [InlineData(GameEndingEnum.billsEnding, "click Continue\nwait 3\nshow\nclick Continue\n", "Ending4_Broke(Clone)/Story/Text \"You sold the desk, then the bed, then the ticket home.\"")]
        [InlineData(GameEndingEnum.noResidenceEnding, "click Continue\nshow\nclick Done\n", "Ending1Run(Clone)/Switcher/Ticket/NoJob/TryAgain [Button] \"Try again\"")]
        [InlineData(GameEndingEnum.BE7, "click Dialog\nwait 1\nclick Dialog\nwait 1\nclick Dialog\nwait 6\nshow\nkey Dialog/Next\nclick Back\n", "Demo_Ends(Clone)/End/Credits/TheEnd \"The End\"")]
        public void A_failed_ending_plays_its_scene_and_comes_back_to_the_main_menu(GameEndingEnum ending, string script, string text)
        {
            // Sets up a run in progress that EndGame can end.
            FinalDaysTests.StartedRun();
            GameManager.Instance.EndGame(ending);
            // The script for each ending dismisses its scene's own popups and buttons; the final
            // show must already be back on the start menu.
            string shown = TestWorld.Play("wait 2\n" + script + "wait 4\nshow\n");
            Assert.Contains(text, shown);
            Assert.Contains(Menu + "NewGame [Button] \"New Game\"", shown);
            // Ending the run once records that ending once in the player's statistics.
            Assert.Equal(1, GameSaveManager.Instance.PlayerData.statisticData.endingData[ending]);
            // A failed ending never marks the game as cleared.
            Assert.False(GameSaveManager.Instance.PlayerData.hasClearedGame);
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void After_the_credits_one_more_interview_of_two_applicants_leads_back_to_the_main_menu()
        {
            FinalDaysTests.StartedRun();
            GameManager.Instance.EndGame(GameEndingEnum.ES1);
            // For one applicant: calls them in, opens the folder and shows it, drops the CV into
            // the given box's in-tray and sends it out.
            string applicant(string cv, string box) => $"click Next\nwait 5\ndrag SmallTable/Folder Desk\nshow\ndrag {cv}(Clone) {box}/InOutGroup/InBox\nclick {box}/BoxOut\nwait 5\n";
            // Plays the ES1 scene through its dialogs and choice, opens the final interview, hires
            // EndCV_1 and trashes EndCV_2. It then holds End on the last panel to return to the
            // title.
            string shown = TestWorld.Play("wait 2\n" + Clicks("Dialog", 1, 1) + "click Option1\nwait 3\n" + Clicks("Dialog", 3, 1) + "wait 8\nclick EndInterview\nwait 3\n"
                + applicant("EndCV_1", "Hire") + "show\n" + applicant("EndCV_2", "Trash") + "click Next\nwait 3\nshow\nhold SecondaryPanel/End 1\nwait 3\nshow\n");
            const string panel = "UIPanelCanvas_EndInterview/ResolutionSafeArea/EndInterview(Clone)/";
            Assert.Contains(panel + "Desk/EndCV_1(Clone)/Name \"The Director\"", shown);
            Assert.Contains(panel + "Conversation/Content/PlayerBubble(Clone) \"You're hired. Report to the third floor.\"", shown);
            Assert.Contains(panel + "SecondaryPanel/End [Button] \"Back to title\"", shown);
            Assert.Contains(Menu + "NewGame [Button] \"New Game\"", shown);
            // The start menu is shown in the Game scene, so the run has left the ending's scene.
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void The_rating_is_the_first_whose_threshold_the_accuracy_meets()
        {
            var statistics = FinalDaysTests.StartedRun().statistics;
            // Sets both counts on the live statistics with one tuple assignment, then reads the
            // rating that GetRating derives from them.
            Statistics.RatingLevel Rate(int accurate, int total)
            {
                (statistics.totalAccurateInterviewCount, statistics.totalInterviewCount) = (accurate, total);
                return statistics.GetRating().ratingLevel;
            }
            // The asserts pin the ranges out of 10: 9 is A, 8 and 7 are B, 4 is C, 3 and 0 are D;
            // 5 and 6 are left unchecked.
            Assert.Equal(Statistics.RatingLevel.A, Rate(9, 10));
            Assert.Equal(Statistics.RatingLevel.B, Rate(8, 10));
            Assert.Equal(Statistics.RatingLevel.B, Rate(7, 10));
            Assert.Equal(Statistics.RatingLevel.C, Rate(4, 10));
            Assert.Equal(Statistics.RatingLevel.D, Rate(3, 10));
            Assert.Equal(Statistics.RatingLevel.D, Rate(0, 10));
            // a run with no interview at all
            Assert.Equal(Statistics.RatingLevel.D, Rate(0, 0));
        }

        [Fact]
        public void Every_ending_the_code_ends_with_has_its_scene_and_only_the_failed_ones_leave_the_game_uncleared()
        {
            FinalDaysTests.StartedRun();
            // Endings reached from code paths, kept apart from those named in data, so the loop
            // below covers both groups.
            var code = new[] { GameEndingEnum.mentalBreakdown, GameEndingEnum.Ending5illegalActivity, GameEndingEnum.Ending5OTdeath, GameEndingEnum.BE7 };
            var data = new[] { GameEndingEnum.billsEnding, GameEndingEnum.noResidenceEnding, GameEndingEnum.ES1, GameEndingEnum.ES2, GameEndingEnum.EF1, GameEndingEnum.TE1 };
            foreach (var ending in code.Concat(data))
            {
                var config = GameManager.Setting.GetEndSceneConfig(ending);
                // Every ending's configured scene is in the build list, so loading it cannot miss.
                Assert.Contains(config.sceneName, SceneManager.buildScenes);
                // The config's failed flag is false only for ES1, ES2, EF1 and TE1, and true for
                // the rest.
                Assert.Equal(ending is not (GameEndingEnum.ES1 or GameEndingEnum.ES2 or GameEndingEnum.EF1 or GameEndingEnum.TE1), config.failed);
            }
            GameSaveManager.Instance.GameData.level = 3;
            // A failed ending from level 3 leaves the game uncleared and the cleared level at 1.
            GameManager.Instance.EndGame(GameEndingEnum.Ending5OTdeath);
            Assert.Equal((false, 1), (GameSaveManager.Instance.PlayerData.hasClearedGame, GameSaveManager.Instance.PlayerData.clearedMaxLevel));
            GameManager.Instance.EndGame(GameEndingEnum.ES2);
            // Player data is reloaded from storage, so the assert sees what EndGame saved, not
            // only the copy in memory.
            GameSaveManager.Instance.LoadPlayerData();
            Assert.Equal((true, 3), (GameSaveManager.Instance.PlayerData.hasClearedGame, GameSaveManager.Instance.PlayerData.clearedMaxLevel));
        }

        /// <summary>
        /// A save made on day 6's evening (its dorm checks the illegal-activity triggers), continued from the menu, then the bed:
        /// CheckEnding picks the mental breakdown (BI over the day's limit) before the illegal activity (triggers 1 and 2
        /// completed, neither 3 nor 4) before the overtime death (5 days); with none, sleep goes on to the next day.
        /// </summary>
        [Theory]
        [InlineData(50f, 5, "", GameEndingEnum.mentalBreakdown)]
        [InlineData(0f, 5, "Illegal1,Illegal2", GameEndingEnum.Ending5illegalActivity)]
        [InlineData(0f, 5, "Illegal1,Illegal2,Illegal3", GameEndingEnum.Ending5OTdeath)]
        [InlineData(35f, 4, "Illegal1", GameEndingEnum.None)]
        public void Sleep_ends_the_run_in_the_ending_CheckEnding_picks_or_goes_on_to_the_next_day(float bi, int overtimeDays, string triggers, GameEndingEnum ending)
        {
            // StartedRun returns the run's GameData, which the lines below edit before it is
            // written.
            var data = FinalDaysTests.StartedRun();
            (data.currentDay, data.BI, data.consecutiveOTDays) = (6, bi, overtimeDays);
            // RemoveEmptyEntries makes an empty string add no trigger id at all.
            data.uTriggerSaveData.completeIds.AddRange(triggers.Split(',', System.StringSplitOptions.RemoveEmptyEntries));
            // Writes the edited data to the current slot so the boot below loads it through
            // Continue.
            GameSaveManager.Instance.CoverCurrentSolt();
            TestWorld.Boot(UnityEngine.Application.persistentDataPath);
            TestWorld.Play("wait 1\nclick Continue\nwait 2\nclick Dialog\nclick Bed\nclick Option1\nwait 3\n");
            var endings = GameSaveManager.Instance.PlayerData.statisticData.endingData;
            // Row 4 (BI 35, 4 overtime days, only Illegal1) meets no ending, so sleep stays in the
            // Game scene and moves to day 7 with nothing recorded.
            if (ending == GameEndingEnum.None)
                Assert.Equal((0, "Game", 7), (endings.Count, SceneManager.GetActiveScene().name, GameSaveManager.Instance.GameData.currentDay));
            else
                Assert.Equal((ending, 1, "Ending2LayOff"), (endings.Keys.Single(), endings[ending], SceneManager.GetActiveScene().name));
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void An_ending_a_bill_set_during_the_evening_wins_at_sleep_over_the_mental_breakdown()
        {
            var data = FinalDaysTests.StartedRun();
            (data.currentDay, data.BI) = (6, 50f);
            GameSaveManager.Instance.CoverCurrentSolt();
            TestWorld.Boot(UnityEngine.Application.persistentDataPath);
            // Stops after Continue, so the ending and the end of day are set by the calls below
            // instead of the bed.
            TestWorld.Play("wait 1\nclick Continue\nwait 2\n");
            ResumePlease.DormSystem.DormContext.Instance.SetEnding(GameEndingEnum.billsEnding); // as an unpaid rent does
            ResumePlease.DormSystem.DormContext.Instance.EndDay(); // as the bed's DormEndDayActionNode does
            // Advances the engine so the scene change EndDay starts can finish.
            UnityEngine.EngineLoop.RunSeconds(2);
            // The bills ending's scene loads instead of the breakdown's Ending2LayOff, so the
            // ending set during the evening wins.
            Assert.Equal("Ending4_Broke", SceneManager.GetActiveScene().name);
            Assert.Empty(TestWorld.Errors);
        }
    }
}
