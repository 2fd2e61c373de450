/*
 * Plays the last three level days and checks what the assessment, final interview and final end
 * panels show, and which scene or ending follows. StartedRun boots to the menu, creates game data
 * and saves it in a new slot. PlayDay moves that data to the evening before the requested day,
 * writes it over the slot and reboots from the same data path. It then returns a script that
 * continues, sleeps, clocks in, handles two applicants and presses Next day. Each test appends its
 * own clicks and "show" commands, then asserts on the printed hierarchy lines, the active scene
 * and the logged errors.
 */
using System.Linq;
using ResumePlease;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Game
{
    /// <summary>The assessment, the final interview and the final end, each after its level's day (L_6, L_7, L_8).</summary>
    public class FinalDaysTests
    {
        /// <summary>
        /// Path prefix of the assessment panel in the hierarchy dump. Assertions append a child
        /// path such as Step1/Settlement/Accuracy/Value to it.
        /// </summary>
        private const string Assessment = "UIPanelCanvas_DemoAssessment/ResolutionSafeArea/DemoAssessment(Clone)/";
        /// <summary>
        /// Advances n lines of talk. For n = 2 this gives "click Dialog\nwait 3\nclick Dialog\nwait
        /// 3\n"; for n = 0 it gives an empty string.
        /// </summary>
        private static string Next(int n) => string.Concat(Enumerable.Repeat("click Dialog\nwait 3\n", n));

        /// <summary>Boots to the menu and starts a run, saved in a slot, as a loaded game has it.</summary>
        internal static GameData StartedRun()
        {
            TestWorld.Boot();
            // Runs the engine for one second so the menu and its managers exist before the save
            // manager is used.
            UnityEngine.EngineLoop.RunSeconds(1);
            var data = GameSaveManager.Instance.NewGameData();
            // The returned data is the object PlayDay edits before CoverCurrentSolt writes it back
            // into this slot.
            GameSaveManager.Instance.SaveNewSolt();
            return data;
        }

        /// <summary>
        /// A save made on the evening before the day, continued from the menu and slept through; then the day's two
        /// applicants, hired and rejected, and the settlement's Next day (InterviewOut).
        /// </summary>
        private static string PlayDay(int day)
        {
            // The next line puts the save on the evening before the day in Normal mode. For
            // PlayDay(6), currentDay becomes 5.
            var data = StartedRun();
            (data.currentDay, data.gameMode) = (day - 1, GameModeEnum.Normal);
            // Overwrites the slot just created, so Continue after the reboot opens the edited
            // evening.
            GameSaveManager.Instance.CoverCurrentSolt();
            // Reboots against the same persistent data path so the new world finds the slot
            // written above.
            TestWorld.Boot(UnityEngine.Application.persistentDataPath);
            // Continue, the dorm dialog, the bed and its sleep option, and End held for a second
            // to clock in. Then one hire, one rejection, a 200-second wait for the day to run out,
            // the settlement's Next and End, and NextDay into the level's day.
            return "wait 1\nclick Continue\nwait 2\nclick Dialog\nclick Bed\nclick Option1\nwait 5\nhold SecondaryPanel/Left/End 1\nwait 1\n"
                + TestWorld.Applicant("Hire") + TestWorld.Applicant("Trash") + "wait 200\nclick Next\nwait 3\nhold SecondaryPanel/Left/End 1\nwait 3\nclick NextDay\nwait 4\n";
        }

        /// <summary>
        /// Option2 as the first answer passes to DormScene; Option1 fails and lands in Demo_Ends.
        /// </summary>
        [Theory]
        [InlineData("Option2", "DormScene", "You passed. Go home and rest; Monday is busy.")]
        [InlineData("Option1", "Demo_Ends", "We expected better judgement. Security will see you out.")]
        public void The_assessment_rates_the_run_then_its_talk_passes_to_the_dorm_or_fails_to_BE7(string firstAnswer, string scene, string verdict)
        {
            // Each Step2 click and its wait advances the assessment talk by one line.
            string step2 = "click Step2\nwait 3\n";
            // The first two shows capture the settlement and feedback pages. Later shows, half a
            // second and three and a half seconds into the last question, differ only in its
            // fourth answer.
            string shown = TestWorld.Play(PlayDay(6) + "show\nclick Step1/Settlement/Next\nshow\nclick Step1/Feedback/Next\nwait 4\n"
                + step2 + step2 + $"click {firstAnswer}\nwait 3\n" + step2 + "click Option1\nwait 3\nshow\nclick Step2\nwait 0.5\nshow\nwait 3\nshow\nclick Option3\nwait 3\n" + step2 + "show\n" + step2 + "wait 3\n");
            // Of the two applicants, one call was wrong: accuracy reads 50 % and the feedback
            // counts 1 wrong call.
            Assert.Contains(Assessment + "Step1/Settlement/Accuracy/Value \"50 %\"", shown);
            Assert.Contains(Assessment + "Step1/Settlement/Rating [Image] Rating_C", shown);
            Assert.Contains(Assessment + "Step1/Feedback/FaultHead \"Wrong calls: 1\"", shown);
            // the last question's fourth answer shows only after showOptionAfterTime
            Assert.Equal(2, shown.Split(Assessment + "Step2/Choices/Option3 [Button] \"I'll stay where I am.\"").Length - 1);
            // Splitting on a line and subtracting one from the piece count gives how many shows
            // printed it. Option4 appears only in the later show, Option3 in both.
            Assert.Equal(1, shown.Split(Assessment + "Step2/Choices/Option4 [Button] \"Tell the press what goes on here.\"").Length - 1);
            // The verdict line depends on the first answer chosen in the case.
            Assert.Contains(Assessment + $"Step2/Text \"{verdict}\"", shown);
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            Assert.Empty(TestWorld.Errors);
        }

        /// <summary>
        /// Option1 returns to DormScene with "Next candidate, please."; Option2 ends in Ending3
        /// with the corner-office line.
        /// </summary>
        [Theory]
        [InlineData("Option1", "DormScene", "Next candidate, please.")]
        [InlineData("Option2", "Ending3", "The corner office is yours now. The view is the same car park.")]
        public void The_final_interview_moves_the_candidates_indices_then_goes_to_the_dorm_or_ends_in_ES2(string option, string scene, string last)
        {
            // Two lines of talk lead to the choice. After the chosen option, two single lines
            // follow, each with a show.
            string shown = TestWorld.Play(PlayDay(7) + "show\n" + Next(2) + $"show\nclick {option}\nwait 3\nshow\n" + Next(1) + "show\n" + Next(1) + "wait 3\n");
            const string panel = "UIPanelCanvas_FinalInterview/ResolutionSafeArea/FinalInterview(Clone)/";
            Assert.Contains(panel + "Stats/HeartRate/Value \"72\"", shown);
            Assert.Contains(panel + "Dialog/Text \"Final round. Why should we keep you over everyone else?\"", shown);
            Assert.Contains(panel + "Head/BackHair/New Game Object/New Game Object [Image] Head_Hair_Sweat", shown);
            Assert.Contains(panel + "Dialog/Choices/Option2 [Button] \"Take the seat yourself\"", shown);
            // Only the case's closing line is required to appear somewhere in the dump.
            Assert.Contains(last, shown);
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            // the dorm that evening is A02's breakdown evening
            Assert.Equal(scene == "DormScene", ResumePlease.DormSystem.DormContext.HasInstance() && ResumePlease.DormSystem.DormContext.Instance.Config.id == "D17Dorm");
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void The_final_end_talk_ends_the_run_in_the_ending_chosen()
        {
            // Two talk lines, then the history view shown and closed before Option2 picks the
            // ending. The last show comes four seconds later.
            string shown = TestWorld.Play(PlayDay(8) + Next(2) + "click ShowHistory\nshow\nclick Close\nclick Option2\nwait 4\nshow\n");
            const string panel = "UIPanelCanvas_FinalEnd/ResolutionSafeArea/FinalEnd(Clone)/";
            // The history prints each line as speaker, colon and text, each ending in a newline.
            Assert.Contains(panel + "Dialog/History/Text \"Director:The board is pleased. You may take my chair, or a cheque large enough to forget us.\nYou:Every applicant I turned away is watching.\n\"", shown);
            Assert.Contains(panel + "Dialog/Choices/Option1 [Button] \"Take the chair\"", shown);
            Assert.Contains("Ending3(Clone)/Dialog/Text", shown);
            // This run adds one EF1 ending to the player's ending statistics.
            Assert.Equal(1, GameSaveManager.Instance.PlayerData.statisticData.endingData[GameEndingEnum.EF1]);
            Assert.Empty(TestWorld.Errors);
        }
    }
}
