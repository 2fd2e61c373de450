/*
 * Each test boots the game with TestWorld.Boot, so statics from an earlier run are reset. It then
 * feeds TestWorld.Play a script of waits, clicks, drags, key presses and show dumps, and checks
 * the printed lines and the game's static state. The first two tests reach day 1's tutorial by
 * starting without Skip tutorial. The last two cover the interview's pause menu: clock freeze,
 * settings, resume and the way back to the main menu.
 */
using System.Linq;
using ResumePlease;
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using UnityEngine.UI;
using Xunit;

namespace Tests.Game
{
    /// <summary>Day 1's tutorial (New Game with Skip tutorial off) and the interview's pause menu.</summary>
    public class TutorialPauseTests
    {
        /// <summary>
        /// Prefix of every interview panel path in a show dump; it has three segments, so in Panel
        /// + "Tutorial/Step1/Text" split on '/' index 3 is "Tutorial" and index 4 is "Step1".
        /// </summary>
        private const string Panel = "UIPanelCanvas_Interview/ResolutionSafeArea/Interview(Clone)/";
        /// <summary>
        /// TestWorld.NewGame without the SkipTutorial click, so the tutorial stays on.
        /// </summary>
        private const string NoSkip = "wait 1\nclick NewGame\nclick Normal\nwait 3\n";
        /// <summary>
        /// Hires the applicant already at the desk: TestWorld.Applicant("Hire") without its leading
        /// Next.
        /// </summary>
        private const string Decide = "drag SmallTable/Folder Desk\ndrag CV(Clone) Hire/InOutGroup/InBox\nclick Hire/BoxOut\nwait 5\n";

        /// <summary>
        /// Clock lines of all show dumps in print order, so index 0 comes from the first show.
        /// </summary>
        private static string[] Clocks(string shown) => shown.Split('\n').Where(l => l.Contains("Top/Clock")).ToArray();

        [Fact]
        public void The_day_1_tutorial_walks_through_its_steps_to_the_first_hire()
        {
            TestWorld.Boot();
            // a click on Step3 does not pass the step that waits for the CV
            string shown = TestWorld.Play(NoSkip + TestWorld.OpeningToInterview + "click Next\nwait 5\nshow\n"
                + "click Tutorial/Step1\nclick Tutorial/Step2\nclick Tutorial/Step2_1\nclick Tutorial/Step3\nshow\n"
                + "drag SmallTable/Folder Desk\ndrag CV(Clone) Hire/InOutGroup/InBox\nshow\nclick Hire/BoxOut\nwait 5\nclick TutorialTab\nshow\n");
            Assert.Contains(Panel + "Tutorial/Step1/Text \"Welcome to your first day. This applicant is for practice.\"", shown);
            Assert.Contains(Panel + "Hint/Text", shown);
            // Step names of every tutorial text line over all four shows.
            var steps = shown.Split('\n').Where(l => l.Contains("/Text") && l.Contains(Panel + "Tutorial/")).Select(l => l.Split('/')[4]);
            // Exactly these three, in order: Step2 and Step2_1 were passed by their clicks and
            // never dumped.
            Assert.Equal(new[] { "Step1", "Step3", "Step4" }, steps);
            // Step3 has no Continue button, so only the CV drop moves it on.
            Assert.DoesNotContain(Panel + "Tutorial/Step3/Continue", shown);
            Assert.Contains("Day1(Clone)/Title \"Hiring\"", shown);
            Assert.Equal(InterviewRecord.ResultType.PerfectionHire, LevelManager.Instance.currentInterviewRecord.resultType);
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void Only_with_skip_tutorial_off_the_first_applicant_is_the_tutorial_one_and_the_clock_waits_for_it()
        {
            TestWorld.Boot();
            string shown = TestWorld.Play(TestWorld.NewGame() + TestWorld.OpeningToInterview + "click Next\nwait 20\nshow\n");
            // Skip tutorial on, so the first applicant is an ordinary one.
            Assert.False(LevelManager.Instance.currentInterviewCharacter.isTutorial);
            // After 20 seconds the clock has moved off 09:00.
            Assert.DoesNotContain(Panel + "Top/Clock \"09:00\"", shown);
            Assert.DoesNotContain(Panel + "Hint/Text", shown);
            // a level without its own tutorial sheet shows the default one
            LevelManager.Instance.LevelConfig.customTutorial = false;
            var right = GameUIManager.Instance.GetPanel(UIPanelEnum.Interview).transform.Find("SecondaryPanel/Right");
            right.Find("TutorialTab").GetComponent<Button>().onClick.Invoke();
            Assert.NotNull(right.Find("Tutorial/Content/Default(Clone)"));

            // A second run in the same test, this time with the tutorial on.
            TestWorld.Boot();
            shown = TestWorld.Play(NoSkip + TestWorld.OpeningToInterview + "click Next\nwait 20\nshow\n"
                + "click Step1/Close\nclick Exit/Confirm\n" + Decide + "click Next\nwait 20\nshow\n");
            Assert.Equal("1001", LevelManager.Instance.interviewRecordQueue.Peek().characterId);
            Assert.True(LevelManager.Instance.interviewRecordQueue.Peek().character.isTutorial);
            // the clock waited for the tutorial applicant, which was left through the confirm window; it runs for the second
            Assert.Equal(Panel + "Top/Clock \"09:00\"", Clocks(shown)[0]);
            // The second show's clock differs from 09:00.
            Assert.NotEqual(Clocks(shown)[0], Clocks(shown)[1]);
            Assert.Single(shown.Split('\n'), l => l.Contains(Panel + "Tutorial/Step1/Text"));
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void Pause_stops_the_clock_until_resume_and_a_second_press_resumes()
        {
            TestWorld.Boot();
            string shown = TestWorld.Play(TestWorld.NewGame() + TestWorld.OpeningToInterview + "click Next\nwait 5\n"
                + "key Pause\nshow\nwait 20\nclick PauseMenu/Menu/Settings\nset SettingPanel/Music 0.5\nshow\n"
                + "click PauseMenu/Menu/Resume\nwait 20\nshow\nkey Pause\nkey Pause\nshow\n");
            string[] clocks = Clocks(shown);
            // The clock did not move during 20 seconds paused, even with the settings panel open.
            Assert.Equal(clocks[0], clocks[1]);
            Assert.NotEqual(clocks[1], clocks[2]);
            // The menu shows only in the two dumps before Resume; after Resume and after two Pause
            // presses it is gone.
            Assert.Equal(2, shown.Split('\n').Count(l => l.Contains("PauseMenu/Menu/Resume")));
            Assert.Equal(0.5f, GameAudioManager.Instance.musicValue);
            Assert.False(PausedMenuInterview.GameIsPaused);
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void The_pause_menu_goes_back_to_the_main_menu()
        {
            TestWorld.Boot();
            string shown = TestWorld.Play(TestWorld.NewGame() + TestWorld.OpeningToInterview + "key Pause\nclick PauseMenu/Menu/MainMenu\nwait 3\nshow\n");
            Assert.Contains("Start(Clone)/Menu/NewGame [Button]", shown);
            Assert.False(InterviewManager.HasInstance());
            // Time scale is back at normal speed after leaving from the pause menu.
            Assert.Equal(1f, UnityEngine.Time.timeScale);
            Assert.Empty(TestWorld.Errors);
        }
    }
}
