using System.Linq;
using System.Text.RegularExpressions;
using ResumePlease;
using ResumePlease.Interview.Level;
using UnityEngine.SceneManagement;
using Xunit;
using ResultType = ResumePlease.Interview.InterviewRecord.ResultType;
using static ResumePlease.Interview.InterviewRecord.ResultType;

namespace Tests.Game
{
    /// <summary>The tools' tutorials (Day2..Day13Tutorial) on their days of the data, with Skip tutorial off.</summary>
    public class ToolTutorialsTests
    {
        private const string Panel = "UIPanelCanvas_Interview/ResolutionSafeArea/Interview(Clone)/";
        private const string Desk = "click Next\nwait 5\ndrag SmallTable/Folder Desk";

        /// <summary>
        /// The day's interview from the save of the evening before, Skip tutorial as given (turned off after the evening, whose own
        /// tutorial day 1 has), clocked in; then each action and a show: the tutorial window each show has ("-": none).
        /// </summary>
        private static string[] Windows(int day, bool skip, params string[] actions)
        {
            TestWorld.Boot(TestWorld.SaveAt(day - 1, data => data.level = 2));
            bool dorm = false;
            void Off(Scene scene, LoadSceneMode mode)
            {
                if (dorm) { GameSaveManager.Instance.GameData.skipTutorial = skip; SceneManager.sceneLoaded -= Off; }
                dorm = scene.name == "DormScene";
            }
            SceneManager.sceneLoaded += Off;
            string shown = TestWorld.Play(TestWorld.Sleep + "hold SecondaryPanel/Left/End 1\nwait 1\n" + string.Concat(actions.Select(a => a + "\nwait 1\nshow\n")));
            return shown.Split(Panel + "Top/Day").Skip(1).Select(s => Regex.Match(s, @"([^/]+/Step[0-9_]+)/Text """) is { Success: true } m ? m.Groups[1].Value : "-").ToArray();
        }

        public static TheoryData<int, ResultType[], string[], string[]> Days => new()
        {
            // day 2: the school mismatch (Day4Tutorial), the lie about the work (Day13Tutorial; the question's line is the 5th), the good applicant, then
            // the inspect basics on R10004's breaker (Day2Tutorial: its rule selected, then flagged by its school and R10002, the letter dragged)
            { 2, new[] { FaultTrashWithInspectPoint, FaultTrashWithInspectPoint, PerfectionHire, FaultTrashWithInspectPoint }, new[] { Desk, "click Requirement(Clone)#2",
                  "click CV(Clone)/School", "click GradCert(Clone)/School\nclick Thanks", "drag Letter(Clone) CV(Clone)\nwait 4", "drag CV(Clone) Trash/InOutGroup/InBox",
                  "click Trash/BoxOut\nwait 5\n" + Desk, "click Day13Tutorial/Step1", "click QAMode", "click InternCret(Clone)/QA/Questions/QAQuestion(Clone)\nwait 4",
                  "click InterviewerCanSelectBubble(Clone)", "click Requirement(Clone)#5", "click Thanks",
                  "click QAMode\ndrag Letter(Clone) CV(Clone)\nwait 4\ndrag CV(Clone) Trash/InOutGroup/InBox\nclick Trash/BoxOut\nwait 5\n" + TestWorld.Applicant("Hire")
                  + Desk, "click Requirement(Clone)#3", "click CV(Clone)/School\nclick Requirement(Clone)#2\nclick Thanks", "drag Letter(Clone) CV(Clone)\nwait 4", "click TutorialPoint1/Step4",
                  "drag CV(Clone) Trash/InOutGroup/InBox\nclick Trash/BoxOut\nwait 5\nclick Next\nwait 5" },
              new[] { "Day4Tutorial/Step1", "TutorialPoint2/Step2", "Day4Tutorial/Step3", "Day4Tutorial/Step4", "Day4Tutorial/Step5", "-",
                  "Day13Tutorial/Step1", "Day13Tutorial/Step2", "TutorialPoint4/Step3", "Day13Tutorial/Step4", "Day13Tutorial/Step5", "Day13Tutorial/Step6", "-",
                  "Day2Tutorial/Step1", "Day2Tutorial/Step2", "Day2Tutorial/Step3", "TutorialPoint1/Step4", "Day2Tutorial/Step5", "-" } },
            // day 4: the mental certificate's applicant first (Day5Tutorial, walked in RulesMentalTests; here flagged and trashed), then score (Day8Tutorial) and
            // score and referral (Day9Tutorial)
            { 4, new[] { FaultTrashWithInspectPoint, PerfectionHire, PerfectionHire }, new[] { Desk + "\nwait 10", "click MentalCert(Clone)/Name\nclick CV(Clone)/Name\nclick Thanks\nwait 1\ndrag Letter(Clone) CV(Clone)\nwait 4\ndrag CV(Clone) Trash/InOutGroup/InBox\nclick Trash/BoxOut\nwait 5\n" + Desk, "click ScoreBtn", "click Day8Tutorial/Step2",
                  "click CV(Clone)/SchoolScore", "click Day8Tutorial/Step4", "click Day8Tutorial/Step5", "click Day8Tutorial/Step6", "drag CV(Clone) Hire/InOutGroup/InBox",
                  "click Hire/BoxOut\nwait 5\n" + Desk, "click ScoreBtn", "click CV(Clone)/SchoolScore", "click GradCert(Clone)/DepartmentScore", "click Day9Tutorial/Step2",
                  "drag CV(Clone) Stapler/InBox\nclick Stapler/Button\nwait 4", "click Day9Tutorial/Step4", "drag CV(Clone) Hire/InOutGroup/InBox", "click Day9Tutorial/Step5", "click Hire/BoxOut\nwait 5\nclick Next\nwait 5" },
              new[] { "TutorialPoint1/Step1", "Day8Tutorial/Step1", "Day8Tutorial/Step2", "TutorialPoint3/Step3", "Day8Tutorial/Step4", "Day8Tutorial/Step5",
                  "Day8Tutorial/Step6", "Day8Tutorial/Step66", "-", "Day9Tutorial/Step1", "TutorialPoint5/Step1_01", "TutorialPoint2/Step1_02", "Day9Tutorial/Step2",
                  "Day9Tutorial/Step3", "Day9Tutorial/Step4", "Day9Tutorial/Step1_03", "Day9Tutorial/Step5", "-", "-" } },
            // day 5: the school stamp (Day3Tutorial); the applicant's stamps agree, so Thanks flags nothing and the window is clicked on
            { 5, new[] { PerfectionHire }, new[] { Desk, "click SchoolStampBtn", "click SchoolStamp/Stamp1/Icon", "click GradCert(Clone)/SchoolImage", "click Thanks", "click Day3Tutorial/Step4",
                  "click Day3Tutorial/Step5", "drag CV(Clone) Hire/InOutGroup/InBox", "click Hire/BoxOut\nwait 5\nclick Next\nwait 5" },
              new[] { "Day3Tutorial/Step1", "Day3Tutorial/Step2", "TutorialPoint1/Step3", "Day3Tutorial/Step4", "Day3Tutorial/Step4", "Day3Tutorial/Step5",
                  "Day3Tutorial/Step6", "-", "-" } },
        };

        [Theory]
        [MemberData(nameof(Days))]
        public void Each_tool_tutorial_walks_its_steps_on_its_applicant_and_the_day_goes_on(int day, ResultType[] decided, string[] actions, string[] windows)
        {
            Assert.Equal(windows, Windows(day, false, actions));
            // the decided applicants as the day has them, and the next one in
            var records = LevelManager.Instance.interviewRecordQueue;
            Assert.Equal(decided, records.Take(decided.Length).Select(r => r.resultType));
            Assert.Equal(decided.Length + 1, records.Count);
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void A_tutorial_left_by_its_leave_window_ends_and_with_skip_tutorial_on_none_starts()
        {
            var windows = Windows(2, false, Desk, "click Day4Tutorial/Step1/Close", "click Day4Tutorial/Exit/Confirm", "click Requirement(Clone)#2",
                "drag CV(Clone) Trash/InOutGroup/InBox\nclick Trash/BoxOut\nwait 5\n" + Desk);
            Assert.Equal(new[] { "Day4Tutorial/Step1", "Day4Tutorial/Step1", "-", "-", "Day13Tutorial/Step1" }, windows);
            Assert.Equal(2, LevelManager.Instance.interviewRecordQueue.Count);
            Assert.Empty(TestWorld.Errors);

            Assert.Equal(new[] { "-", "-" }, Windows(2, true, Desk, "drag CV(Clone) Trash/InOutGroup/InBox\nclick Trash/BoxOut\nwait 5\n" + Desk));
            Assert.Empty(TestWorld.Errors);
        }
    }
}
