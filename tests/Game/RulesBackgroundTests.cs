using System.Linq;
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using Xunit;
using static ResumePlease.Interview.InterviewRecord.ResultType;
using ApplicantCategory = ResumePlease.Interview.Configs.InterviewCharacterConfig.ApplicantCategory;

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
        /// Day 6 (L_6) after its first two applicants: one breaker a background rule (no residence card, a card not for work,
        /// a citizen without a certificate, a banned symbol, a temporary card), each hired, but the second flagged and rejected.
        /// </summary>
        [Fact]
        public void Day_6_hiring_a_background_breaker_costs_the_rules_warning_and_penalty_and_the_residence_card_is_inspected()
        {
            string[] shows = Day(6, TestWorld.Applicant("Hire") + TestWorld.Applicant("Trash")
                + TestWorld.Applicant("Hire") + Open + "click PermanentID(Clone)/Reason\nclick Requirement(Clone)#4\nclick Thanks\nwait 1\ndrag Letter(Clone) CV(Clone)\nwait 4\nshow\n"
                + "drag CV(Clone) Trash/InOutGroup/InBox\nclick Trash/BoxOut\nwait 5\n" + TestWorld.Applicant("Hire") + TestWorld.Applicant("Hire")
                + Open + "show\ndrag CV(Clone) Hire/InOutGroup/InBox\nclick Hire/BoxOut\nwait 5\nshow\n");
            Assert.Contains("CV(Clone)/LetterPosition/Letter(Clone)/Text \"The residence card is not issued for work.\"", shows[0]);
            Assert.Contains("InterviewerBubble(Clone) \"I was told nobody checks that.\"", shows[0]);
            Assert.Contains(Panel + "Desk/PermanentID(Clone)/Title \"TEMPORARY RESIDENCE CARD\"", shows[1]);
            foreach (var warning in new[] { "wearing a banned symbol", "with a temporary residence card", "who does not meet the requirements" })
                Assert.Contains($"Warnings/Warning(Clone)/Text \"Hired an applicant {warning}.\nPenalty: 5p\"", shows[2]);
            var records = LevelManager.Instance.interviewRecordQueue;
            Assert.Equal(new[] { PerfectionHire, FaultTrash, FaultHire, FaultTrashWithInspectPoint, FaultHire, FaultHire, FaultHire }, records.Select(r => r.resultType));
            Assert.Equal(new[] { 0, 5, 5, 0, 5, 5, 5 }, records.Select(r => r.penalty));
            Assert.Equal(InspectPointType.I504, records.ElementAt(3).pointType);
            // the citizen's documents reach the desk as an adult's
            Assert.Equal(ApplicantCategory.CAN, records.ElementAt(4).character.information.applicantCategory);
            Assert.Empty(TestWorld.Errors);
        }
    }
}
