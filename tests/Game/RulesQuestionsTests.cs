using System.Linq;
using ResumePlease.Interview;
using Xunit;
using static ResumePlease.Interview.InterviewRecord.ResultType;

namespace Tests.Game
{
    /// <summary>Day 5's rules on the mental certificate (R10301-R10303, R10305) and its questions (QA topics and the certificate's question).</summary>
    public class RulesQuestionsTests
    {
        [Fact]
        public void Each_rules_breaker_costs_its_warning_and_a_question_is_asked_answered_and_flagged()
        {
            const string Panel = "UIPanelCanvas_Interview/ResolutionSafeArea/Interview(Clone)/";
            TestWorld.Boot(TestWorld.SaveAt(4));
            string shown = TestWorld.Play(TestWorld.Sleep + "hold SecondaryPanel/Left/End 1\nwait 1\n" + TestWorld.Applicant("Hire") + TestWorld.Applicant("Hire")
                + TestWorld.Applicant("Hire") + "show\n" + string.Concat(Enumerable.Repeat(TestWorld.Applicant("Hire"), 3))
                + "click Next\nwait 5\ndrag SmallTable/Folder Desk\nclick QAMode\nclick MentalCert(Clone)/QA/Questions/QAQuestion(Clone)#1\nwait 4\n"
                + "click InterviewerCanSelectBubble(Clone)\nclick Requirement(Clone)#7\nclick Thanks\nclick QAMode\nclick GradCert(Clone)/QA/Questions/QAQuestion(Clone)\nwait 4\nshow\n"
                + "drag Letter(Clone) CV(Clone)\nwait 4\ndrag CV(Clone) Trash/InOutGroup/InBox\nclick Trash/BoxOut\nwait 5\n" + TestWorld.Applicant("Hire") + "show\n");
            var shows = shown.Split(Panel + "Top/Day").Skip(1).ToArray();
            Assert.Contains("Hired an applicant without the mental certificate.\nPenalty: 5p", shows[0]);
            Assert.Contains("InterviewerCanSelectBubble(Clone) \"Honestly? Anywhere would do.\"", shows[1]);
            Assert.Contains(Panel + "Letters/Letter(Clone)/Text \"The reason for applying is not acceptable.\"", shows[1]);
            Assert.Contains("\"Signed and stamped by my school.\"", shows[1]);
            Assert.Contains("Hired an applicant who hid why they left.\nPenalty: 5p", shows[2]);
            var records = ResumePlease.Interview.Level.LevelManager.Instance.interviewRecordQueue;
            Assert.Equal(new[] { PerfectionHire, PerfectionHire, FaultHire, FaultHire, FaultHire, FaultHire, FaultTrashWithInspectPoint, FaultHire },
                records.Select(r => r.resultType));
            Assert.Equal(InspectPointType.QA_JobApplicationReason, records.ElementAt(6).pointType);
            Assert.Empty(TestWorld.Errors);
        }
    }
}
