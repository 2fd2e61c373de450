/*
 * Plays day 5 from the day-4 save and drives the QA mode: a question is asked by clicking it, and
 * the answer bubble is selected and flagged against requirement #6 with Thanks. The first test
 * asks one applicant every question and expects a refused flag on a true answer. It then decides
 * three more applicants, flags the fifth's lie and trashes that applicant, and hires the sixth.
 * The second test asks the fifth applicant a different question and flags the answer against the
 * same requirement, which is refused.
 */
using System.Linq;
using ResumePlease.Interview;
using Xunit;
using static ResumePlease.Interview.InterviewRecord.ResultType;

namespace Tests.Game
{
    /// <summary>Day 5's rules on the mental certificate (R10301-R10303) and its questions (QA topics and the certificate's question).</summary>
    public class RulesQuestionsTests
    {
        [Fact]
        public void Each_applicant_answers_each_question_a_truthful_answer_is_not_flagged_a_lie_is_and_a_breaker_costs_its_warning()
        {
            const string Panel = "UIPanelCanvas_Interview/ResolutionSafeArea/Interview(Clone)/";
            // Shared by both flags: asks the mental certificate's first question, selects the
            // answer bubble, pairs it with requirement #6 and presses Thanks.
            const string Open = "click Next\nwait 5\ndrag SmallTable/Folder Desk\nclick QAMode\nclick MentalCert(Clone)/QA/Questions/QAQuestion(Clone)#1\nwait 4\n"
                + "click InterviewerCanSelectBubble(Clone)\nclick Requirement(Clone)#6\nclick Thanks\n";
            TestWorld.Boot(TestWorld.SaveAt(4));
            string shown = TestWorld.Play(TestWorld.Sleep + "hold SecondaryPanel/Left/End 1\nwait 1\n" + Open + "show\nclick QAMode\nclick MentalCert(Clone)/QA/Questions/QAQuestion(Clone)#2\nwait 4\n"
                + "click QAMode\nclick MentalCert(Clone)/QA/Questions/QAQuestion(Clone)#3\nwait 4\nclick QAMode\nclick GradCert(Clone)/QA/Questions/QAQuestion(Clone)\nwait 4\nshow\nclick QAMode\n"
                + "drag CV(Clone) Hire/InOutGroup/InBox\nclick Hire/BoxOut\nwait 5\n" + string.Concat(Enumerable.Repeat(TestWorld.Applicant("Hire"), 3)) + "show\n"
                + Open + "wait 1\nshow\nclick QAMode\ndrag Letter(Clone) CV(Clone)\nwait 4\ndrag CV(Clone) Trash/InOutGroup/InBox\nclick Trash/BoxOut\nwait 5\n" + TestWorld.Applicant("Hire") + "show\n");
            // Skip(1) drops the text before the first day label, so shows[0] to shows[4] follow
            // the five shows in the script.
            var shows = shown.Split(Panel + "Top/Day").Skip(1).ToArray();
            // the first applicant's answers, each true: flagging one is refused
            Assert.Contains("InterviewerCanSelectBubble(Clone) \"I want to learn the trade here.\"", shows[0]);
            // A true answer paired with the rule yields this tip and no letter.
            Assert.Contains(Panel + "InspectTip/Group/Text \"Nothing to flag in this selection.\"", shows[0]);
            Assert.DoesNotContain("Letter(Clone)", shows[0]);
            foreach (var answer in new[] { "My internship ended.", "I share the load and ask when I'm stuck.", "Signed and stamped by my school." })
                Assert.Contains($"\"{answer}\"", shows[1]);
            Assert.Contains("Hired an applicant without the mental certificate.\nPenalty: 5p", shows[2]);
            // the reason's liar
            Assert.Contains("InterviewerCanSelectBubble(Clone) \"Honestly? Anywhere would do.\"", shows[3]);
            Assert.Contains(Panel + "Letters/Letter(Clone)/Text \"The reason for applying is not acceptable.\"", shows[3]);
            Assert.Contains("Hired an applicant who hid why they left.\nPenalty: 5p", shows[4]);
            var records = ResumePlease.Interview.Level.LevelManager.Instance.interviewRecordQueue;
            // Records 1 to 3 are the three scripted hires, two of them breakers; record 4 is the
            // flagged liar who was trashed, and record 5 is the last hire.
            Assert.Equal(new[] { PerfectionHire, PerfectionHire, FaultHire, FaultHire, FaultTrashWithInspectPoint, FaultHire }, records.Select(r => r.resultType));
            Assert.Equal(InspectPointType.QA_JobApplicationReason, records.ElementAt(4).pointType);
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void An_answer_flagged_against_another_questions_rule_is_refused_even_from_that_rules_liar()
        {
            TestWorld.Boot(TestWorld.SaveAt(4));
            string shown = TestWorld.Play(TestWorld.Sleep + "hold SecondaryPanel/Left/End 1\nwait 1\n" + string.Concat(Enumerable.Repeat(TestWorld.Applicant("Hire"), 4))
                + "click Next\nwait 5\ndrag SmallTable/Folder Desk\nclick QAMode\nclick MentalCert(Clone)/QA/Questions/QAQuestion(Clone)#2\nwait 4\n"
                + "click InterviewerCanSelectBubble(Clone)\nclick Requirement(Clone)#6\nclick Thanks\nshow\n");
            // The answer to question #2 does not fall under requirement #6, so the same refusal
            // appears.
            Assert.Contains("InspectTip/Group/Text \"Nothing to flag in this selection.\"", shown);
            Assert.DoesNotContain("Letter(Clone)", shown);
            Assert.Empty(TestWorld.Errors);
        }
    }
}
