using System.Linq;
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using Xunit;
using static ResumePlease.Interview.InterviewRecord.ResultType;

namespace Tests.Game
{
    public class RulesBackgroundTests
    {
        internal const string Panel = "UIPanelCanvas_Interview/ResolutionSafeArea/Interview(Clone)/";
        internal const string Open = "click Next\nwait 5\ndrag SmallTable/Folder Desk\n";

        /// <summary>The day's interview from a save of the evening before, clocked in, then the script: the console's shows, one a section.</summary>
        internal static string[] Day(int day, string script)
        {
            TestWorld.Boot(TestWorld.SaveAt(day - 1));
            return TestWorld.Play(TestWorld.Sleep + "hold SecondaryPanel/Left/End 1\nwait 1\n" + script).Split(Panel + "Top/Day").Skip(1).ToArray();
        }

        /// <summary>
        /// Day 6 (L_6): its first applicant, the second flagged by its school (R10002), then one breaker a background rule (a card not for work, a banned symbol, a temporary
        /// card), the first flagged and rejected, the others hired; then the day's default applicant, who meets every rule.
        /// </summary>
        [Fact]
        public void Day_6_hiring_a_background_breaker_costs_the_rules_warning_and_penalty_and_the_residence_card_is_inspected()
        {
            string[] shows = Day(6, TestWorld.Applicant("Hire") + Open + "click CV(Clone)/School\nclick Requirement(Clone)#2\nclick Thanks\nwait 1\ndrag Letter(Clone) CV(Clone)\nwait 4\n"
                + "drag CV(Clone) Trash/InOutGroup/InBox\nclick Trash/BoxOut\nwait 5\n" + Open + "click PermanentID(Clone)/Reason\nclick Requirement(Clone)#3\nclick Thanks\nwait 1\ndrag Letter(Clone) CV(Clone)\nwait 4\nshow\n"
                + "drag CV(Clone) Trash/InOutGroup/InBox\nclick Trash/BoxOut\nwait 5\n" + TestWorld.Applicant("Hire")
                + Open + "show\ndrag CV(Clone) Hire/InOutGroup/InBox\nclick Hire/BoxOut\nwait 5\nshow\n" + TestWorld.Applicant("Hire"));
            Assert.Contains("CV(Clone)/LetterPosition/Letter(Clone)/Text \"The residence card is not issued for work.\"", shows[0]);
            Assert.Contains("InterviewerBubble(Clone) \"I was told nobody checks that.\"", shows[0]);
            Assert.Contains(Panel + "Desk/PermanentID(Clone)/Title \"TEMPORARY RESIDENCE CARD\"", shows[1]);
            foreach (var warning in new[] { "wearing a banned symbol", "with a temporary residence card" })
                Assert.Contains($"Warnings/Warning(Clone)/Text \"Hired an applicant {warning}.\nPenalty: 5p\"", shows[2]);
            var records = LevelManager.Instance.interviewRecordQueue;
            Assert.Equal(new[] { PerfectionHire, FaultTrashWithInspectPoint, FaultTrashWithInspectPoint, FaultHire, FaultHire, PerfectionHire }, records.Take(6).Select(r => r.resultType));
            Assert.Equal(new[] { 0, 0, 0, 5, 5, 0 }, records.Take(6).Select(r => r.penalty));
            Assert.Equal(new[] { InspectPointType.SchoolSucks, InspectPointType.I504 }, records.Skip(1).Take(2).Select(r => r.pointType));
            Assert.Empty(TestWorld.Errors);
        }
    }
}
