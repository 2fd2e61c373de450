/*
 * Plays day 1 from a new game and checks the interview panel, the settlement's sums, the keyboard
 * bindings and the easy-mode clock. It also calls GameManager's AddExp and AddBI directly on fresh
 * game data. Every test boots a new world first. Scripted tests read panel and settlement lines
 * from the returned dump; the others read LevelManager, InterviewManager and GameSaveManager state
 * after play.
 */
using System.Linq;
using ResumePlease;
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Game
{
    public class InterviewDayTests
    {
        /// <summary>
        /// Path prefixes of the interview panel and of the day's settlement panel in the dump.
        /// </summary>
        private const string Panel = "UIPanelCanvas_Interview/ResolutionSafeArea/Interview(Clone)/";
        private const string Settlement = "UIPanelCanvas_InterviewSettlement/ResolutionSafeArea/InterviewSettlement(Clone)/";

        [Fact]
        public void The_opening_leads_into_day_1_and_the_first_applicant_brings_documents()
        {
            TestWorld.Boot();
            // The first show comes before OpeningToInterview and catches the opening's text. The
            // last follows the first applicant's folder dropped on the desk, so the CV and
            // certificate are laid out.
            string shown = TestWorld.Play(TestWorld.NewGame() + "show\n" + TestWorld.OpeningToInterview + "click Next\nwait 5\ndrag SmallTable/Folder Desk\nshow\n");
            Assert.Contains("OpeningScene(Clone)/Opening/Text \"The rain had not stopped for three days.\"", shown);
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.Equal(1, LevelManager.Instance.LevelConfig.day);
            // Both documents must carry the name of the character the level manager currently
            // holds.
            string name = LevelManager.Instance.currentInterviewCharacter.information.name;
            Assert.Contains(Panel + "Top/Day \"Day 1 - 1\"", shown);
            Assert.Contains(Panel + $"Desk/CV(Clone)/Name \"{name}\"", shown);
            Assert.Contains(Panel + $"Desk/GradCert(Clone)/Name \"{name}\"", shown);
            Assert.Contains(Panel + "Desk/GradCert(Clone)/School \"Northgate University\"", shown);
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void A_day_of_three_applicants_ends_in_its_settlement()
        {
            TestWorld.Boot();
            // Three applicants are hired, rejected and hired, then the day runs out and the
            // settlement's Next and End are pressed.
            string shown = TestWorld.Play(TestWorld.NewGame() + TestWorld.OpeningToInterview + TestWorld.Applicant("Hire") + TestWorld.Applicant("Trash") + TestWorld.Applicant("Hire")
                + "wait 200\nclick Next\nwait 3\nhold SecondaryPanel/Left/End 1\nwait 3\nshow\n");
            var records = InterviewManager.Instance.settlementModel.records;
            // The first hire is right; the rejection and the second hire are both wrong.
            Assert.Equal(new[] { InterviewRecord.ResultType.PerfectionHire, InterviewRecord.ResultType.FaultTrash, InterviewRecord.ResultType.FaultHire },
                records.Select(r => r.resultType));
            // Two hires pay 10p, and one penalized mistake costs 5p. With a 5p award, the total is
            // 10 - 5 + 5 = 10p.
            Assert.Contains(Settlement + "Salary/Value \"(2) 10p\"", shown);
            Assert.Contains(Settlement + "Penalty/Value \"(1) -5p\"", shown);
            Assert.Contains(Settlement + "Award/Value \" 5p\"", shown);
            Assert.Contains(Settlement + "Total/Value \"10p\"", shown);
            Assert.Contains(Settlement + "EXP/Level \"2\"", shown);
            var data = GameSaveManager.Instance.GameData;
            // The money matches the settlement total, and the level reaches 2 with exp left at 0.
            Assert.Equal((10, 2, 0, 0f), (data.money, data.level, data.exp, data.BI));
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void The_keyboard_calls_the_next_applicant_and_hires_them()
        {
            TestWorld.Boot();
            // Hire is pressed twice, a second apart. Afterwards the queue must hold exactly one
            // record, a correct hire.
            TestWorld.Play(TestWorld.NewGame() + TestWorld.OpeningToInterview + "key Interview/Next\nwait 5\ndrag SmallTable/Folder Desk\nkey Interview/Hire\nwait 1\nkey Interview/Hire\nwait 5\n");
            Assert.Equal(InterviewRecord.ResultType.PerfectionHire, LevelManager.Instance.interviewRecordQueue.Single().resultType);
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void In_easy_mode_the_clock_stops_once_an_applicant_has_taken_their_time()
        {
            TestWorld.Boot();
            // The clock is shown 20, 60 and 100 seconds after the applicant is called.
            string shown = TestWorld.Play(TestWorld.NewGame("Easy") + TestWorld.OpeningToInterview + "click Next\nwait 20\nshow\nwait 40\nshow\nwait 40\nshow\n");
            var clocks = shown.Split('\n').Where(l => l.Contains("Top/Clock")).ToArray();
            // The clock moves between the first two shows and stands still between the last two.
            Assert.NotEqual(clocks[0], clocks[1]);
            Assert.Equal(clocks[1], clocks[2]);
            // The stopped clock does not end the day.
            Assert.False(LevelManager.Instance.DayEnd);
        }

        [Fact]
        public void AddExp_levels_up_through_each_step_and_stops_at_the_top_level()
        {
            TestWorld.Boot();
            // One second of play brings up the managers before new game data is made.
            TestWorld.Play("wait 1\n");
            var data = GameSaveManager.Instance.NewGameData();
            // From new data, 35 exp gives level 3 with 5 left over. Adding 100 more leaves level 3
            // with 105, so level 3 is the top.
            GameManager.Instance.AddExp(35);
            Assert.Equal((3, 5), (data.level, data.exp));
            GameManager.Instance.AddExp(100);
            Assert.Equal((3, 105), (data.level, data.exp));
        }

        [Fact]
        public void AddBI_clamps_to_0_to_100_and_reports_a_level_change_once()
        {
            TestWorld.Boot();
            TestWorld.Play("wait 1\n");
            var data = GameSaveManager.Instance.NewGameData();
            // This zero step runs before the handler is attached, so it cannot show up in changes.
            GameManager.Instance.AddBI(0f);
            var changes = new System.Collections.Generic.List<int>();
            GameManager.Instance.onBILevelChange += changes.Add;
            // +150 clamps to 100 and reports level 2. The following zero step reports nothing, and
            // -500 clamps to 0 and reports level 0, giving [2, 0].
            GameManager.Instance.AddBI(150f);
            GameManager.Instance.AddBI(0f);
            Assert.Equal(100f, data.BI);
            GameManager.Instance.AddBI(-500f);
            Assert.Equal(0f, data.BI);
            Assert.Equal(new[] { 2, 0 }, changes);
        }
    }
}
