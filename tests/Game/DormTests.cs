/*
 * Plays the dorm scene from a booted save, using TestWorld scripts and, where a control is easier
 * to reach in code, direct calls on its UI controllers. The tests cover entering the evening, the
 * computer and window overlays, the pause menu, sleeping into the next day, and the path from day
 * 1's settlement into the dorm. Each checks the shown UI paths and that TestWorld logged no
 * errors. Where a day ends, it also checks that the save's current day and the level config's day
 * moved together.
 */
using System;
using System.Text.RegularExpressions;
using ResumePlease;
using ResumePlease.DormSystem;
using ResumePlease.DormSystem.UI;
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Game
{
    public class DormTests
    {
        /// <summary>
        /// Full prefix of the room canvas, matched against exact lines in the show output.
        /// </summary>
        private const string Dorm = "UIPanelCanvas_Dorm/ResolutionSafeArea/Dorm(Clone)/";

        [Fact]
        public void The_dorm_evening_opens_the_computer_and_the_window_pauses_and_sleeps_into_the_next_day()
        {
            // A plain day-1 save, so unlike the computer tests nothing is bought or paid.
            TestWorld.Boot(TestWorld.SaveAt(1));
            // Opens and quits the computer, opens the window, closes it, then pauses with Escape
            // and resumes. The bed is clicked twice: the first prompt is answered with Option2 and
            // the second with Option1, which the assertion below shows is Sleep.
            string shown = TestWorld.Play("wait 1\nclick Continue\nwait 2\nshow\nclick Dialog\nclick Computer\nshow\nclick Quit\n" +
                                          "click Window\nshow\nclick Window\nkey escape\nshow\nclick Resume\nclick Bed\nclick Option2\nclick Bed\nshow\nclick Option1\nwait 2\n");
            Assert.Contains(Dorm + "Dialog/Text \"Welcome home.\"", shown);
            Assert.Contains("DormScreen(Clone)/Quit [Button] \"Shut down\"", shown);
            Assert.Contains("DormWindows(Clone)/Window [Button]", shown);
            Assert.Contains(Dorm + "Pause/Resume [Button] \"Resume\"", shown);
            Assert.Contains(Dorm + "Dialog/Options/Option1 [Button] \"Sleep\"", shown);
            // the room is listed by the first show and, once the computer and the window are closed, by the last two
            Assert.Equal(3, Regex.Matches(shown, "Room/Bed/Label \"Bed\"").Count);
            // Sleep advanced both the save's day and the level loaded for it, so the next day's
            // config matches the save.
            Assert.Equal((2, 2), (GameSaveManager.Instance.GameData.currentDay, LevelManager.Instance.LevelConfig.day));
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void The_dorm_pause_goes_back_to_the_main_menu()
        {
            TestWorld.Boot(TestWorld.SaveAt(1));
            // Escape in the room opens the pause menu, whose MainMenu button returns to the start
            // screen.
            string shown = TestWorld.Play("wait 1\nclick Continue\nwait 2\nclick Dialog\nkey escape\nclick MainMenu\nwait 2\nshow\n");
            Assert.Contains("Start(Clone)/Menu/Continue [Button]", shown);
            // The final show has no dorm element, so the room's panels were closed on the way out.
            Assert.DoesNotContain("Dorm", shown);
            // The dorm's context singleton is gone as well, not only its UI.
            Assert.False(DormContext.HasInstance());
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void Day_1s_settlement_goes_home_after_work_to_the_dorm_and_sleep_starts_day_2()
        {
            // Boot with no save, so the run begins from a new game.
            TestWorld.Boot();
            // Plays day 1's three applicants and waits out the day, then holds End on the
            // settlement and picks NextDay. It goes through the after-work scene into the dorm,
            // sleeps, ends day 2's opening and drags the first folder onto the desk.
            string shown = TestWorld.Play(TestWorld.NewGame() + TestWorld.OpeningToInterview + TestWorld.Applicant("Hire") + TestWorld.Applicant("Trash")
                + TestWorld.Applicant("Hire") + "wait 200\nclick Next\nwait 3\nhold SecondaryPanel/Left/End 1\nwait 3\nclick NextDay\nwait 3\nshow\n"
                + "click Next\nwait 3\nshow\nclick Dialog\nclick Bed\nclick Option1\nwait 5\nhold SecondaryPanel/Left/End 1\nwait 1\n"
                + "click Next\nwait 5\ndrag SmallTable/Folder Desk\nshow\n");
            Assert.Contains("Afterwork(Clone)/Scenes/Default/Text \"Another day done. Time to go home.\"", shown);
            // Only the default after-work scene appears, none under Scenes/T91.
            Assert.DoesNotContain("Scenes/T91", shown);
            Assert.Contains(Dorm + "Room/Computer/Label \"Computer\"", shown);
            Assert.Equal((2, 2), (GameSaveManager.Instance.GameData.currentDay, LevelManager.Instance.LevelConfig.day));
            var applicant = LevelManager.Instance.currentInterviewCharacter;
            // The first applicant of day 2 has the id 2001.
            Assert.Equal("2001", applicant.Config.id);
            // The desk's CV shows the name the applicant's information holds, so the folder opened
            // the current applicant.
            Assert.Contains($"Interview(Clone)/Desk/CV(Clone)/Name \"{applicant.information.name}\"", shown);
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void The_evening_takes_its_days_config_and_calendar_and_the_sleep_confirm_ends_that_day_once()
        {
            // Day 1's settlement is rated A and a calendar was bought, so the room shows a
            // calendar for this day-2 evening.
            TestWorld.Boot(TestWorld.SaveAt(2, data =>
            {
                data.settlementHistories.Add(new InterviewManager.SettlementModel { day = 1, rating = SettlementRatingEnum.A });
                data.commoditySaveData.storage.Add(new CommodityModel { id = "Calendar", count = 1, buyDay = 1 });
            }));
            TestWorld.Play("wait 1\nclick Continue\nwait 2\nclick Dialog\nclick Calendar\n");
            // The dorm config is chosen by the save's day, giving D2Dorm on day 2.
            Assert.Equal("D2Dorm", DormContext.Instance.Config.id);
            var days = UnityEngine.Object.FindObjectOfType<CalendarUIComponent>().dayIcons;
            // The icon for day 1 takes the sprite of that day's A rating.
            Assert.Equal("Calendar_A", days[0].sprite.name);
            // Day 2 has no settlement yet, so its icon is hidden.
            Assert.False(days[1].gameObject.activeSelf);

            // the older bed: DormLogicController asks (day 2's residence fee is unpaid), its confirm ends the day
            UnityEngine.Object.FindObjectOfType<DormSceneUIController>().OnClickSheet();
            // The notification controller's panel is read directly after OnClickSheet.
            var notification = UnityEngine.Object.FindObjectOfType<DormNotificationUIController>().transform;
            Assert.Equal("Some bills are still unpaid. Sleep anyway?", notification.Find("Panel/Text").GetComponent<TMPro.TMP_Text>().text);
            // The Confirm button's onClick is invoked in code, standing in for a click.
            notification.Find("Panel/Confirm").GetComponent<Button>().onClick.Invoke();
            // Lets the engine run for two seconds so the transition into the next day can finish
            // before the asserts.
            EngineLoop.RunSeconds(2);
            // One confirm moved both the save and the level config from day 2 to day 3, ending the
            // day once.
            Assert.Equal((3, 3), (GameSaveManager.Instance.GameData.currentDay, LevelManager.Instance.LevelConfig.day));
            Assert.Empty(TestWorld.Errors);
        }
    }
}
