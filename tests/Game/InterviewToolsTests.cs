/*
 * Plays days 2 and 3 of the interview from a save made the evening before, checking the inspection
 * tools. These are letters for mismatched fields, questions and answers, the shock button and the
 * scanner. Day boots the save and can register a callback that runs once, as soon as an
 * InterviewManager exists. It then plays sleep, clock-in and the test's script, and cuts the dump
 * at each Top/Day line so each show comes back as one section. Records reads the level manager's
 * record queue in the order applicants were handled. Assertions on result type, inspect point,
 * accuracy, penalty and shock count use it.
 */
using System.Collections.Generic;
using System.Linq;
using ResumePlease;
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using UnityEngine;
using Xunit;
using static ResumePlease.Interview.InterviewRecord.ResultType;

namespace Tests.Game
{
    public class InterviewToolsTests
    {
        /// <summary>
        /// Path prefix of the interview panel in the dump; it is also the split marker in Day.
        /// </summary>
        private const string Panel = "UIPanelCanvas_Interview/ResolutionSafeArea/Interview(Clone)/";

        /// <summary>A save of the evening before, continued and slept through (entered: as the day begins), clocked in; the console's shows, one a section.</summary>
        private static string[] Day(int day, string script, System.Action entered = null)
        {
            // For Day(2, …) the save stands on the evening of day 1.
            TestWorld.Boot(TestWorld.SaveAt(day - 1));
            if (entered != null)
            {
                // once the interview has begun
                void Hook() { if (InterviewManager.HasInstance()) { EngineLoop.onBeforeUpdate -= Hook; entered(); } }
                // The hook removes itself on the first update that finds an InterviewManager, so
                // entered runs once. Subscriptions it makes are in place before the script's
                // clicks reach the interview.
                EngineLoop.onBeforeUpdate += Hook;
            }
            // Skip(1) drops the text printed before the first Top/Day line. Each remaining piece
            // runs from one show's Day line to the next.
            return TestWorld.Play(TestWorld.Sleep + "hold SecondaryPanel/Left/End 1\nwait 1\n" + script).Split(Panel + "Top/Day").Skip(1).ToArray();
        }

        /// <summary>
        /// Re-read on each access, so it sees records added after Day returns.
        /// </summary>
        private static IEnumerable<InterviewRecord> Records => LevelManager.Instance.interviewRecordQueue;

        [Fact]
        public void Day_2_a_school_mismatch_is_flagged_by_letter_and_mistakes_leave_warnings_past_the_margin()
        {
            // Calls the next applicant and drops their folder on the desk.
            const string open = "click Next\nwait 5\ndrag SmallTable/Folder Desk\n";
            // Show 0 follows two CV fields and Thanks, and show 1 adds the certificate's school.
            // Show 2 follows the letter on the CV. After one hired applicant, show 3 follows a
            // matching CV and certificate school, and show 4 the rejection that follows.
            var shows = Day(2, open + "click CV(Clone)/Name\nclick CV(Clone)/School\nclick Thanks\nshow\n" +
                               "click GradCert(Clone)/School\nclick Thanks\nwait 1\nshow\ndrag Letter(Clone) CV(Clone)\nwait 4\nshow\n" +
                               "drag CV(Clone) Trash/InOutGroup/InBox\nclick Trash/BoxOut\nwait 5\n" + TestWorld.Applicant("Hire") +
                               open + "click CV(Clone)/School\nclick GradCert(Clone)/School\nclick Thanks\nshow\n" +
                               "drag CV(Clone) Trash/InOutGroup/InBox\nclick Trash/BoxOut\nwait 5\nshow\n");
            // two fields of one document, then a matching pair: a tip, no letter
            foreach (var show in new[] { shows[0], shows[3] })
            {
                // Both selections give only the tip and produce no letter.
                Assert.Contains(Panel + "InspectTip/Group/Text \"Nothing to flag in this selection.\"", show);
                Assert.DoesNotContain("Letter(Clone)", show);
            }
            // The differing schools on CV and certificate raise this letter.
            Assert.Contains(Panel + "Letters/Letter(Clone)/Text \"The CV and the certificate name different schools.\"", shows[1]);
            Assert.Contains("CV(Clone)/LetterPosition/Letter(Clone)/Text", shows[2]);
            // The applicant answers the letter placed on the CV.
            Assert.Contains("InterviewerBubble(Clone) \"I... copied the wrong line.\"", shows[2]);
            Assert.Contains(Panel + "Warnings/Warning(Clone)/Text \"Hired an applicant who lied about the internship.\"", shows[4]);
            Assert.Contains("Rejected a qualified applicant.\nPenalty: 5p", shows[4]);
            // The rejected liar, the second hire and the matched-schools rejection, in that order.
            Assert.Equal(new[] { FaultTrashWithInspectPoint, FaultHire, PerfectionTrash }, Records.Select(r => r.resultType));
            // the first mistake is spent from the margin, the second pays the penalty
            Assert.Equal(new[] { (true, 0), (false, 0), (false, 5) }, Records.Select(r => (r.accurate, r.penalty)));
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void Day_2_a_question_brings_an_answer_that_flags_the_internship_and_is_not_asked_twice()
        {
            // After one rejected applicant, QA mode asks the internship question and picks the
            // answer bubble. It selects requirement 5 and presses Thanks, giving show 0. Then the
            // CV's question is asked and the letter is dragged onto the CV, giving show 1.
            var shows = Day(2, TestWorld.Applicant("Trash") + "click Next\nwait 5\ndrag SmallTable/Folder Desk\nclick QAMode\n" +
                               "click InternCret(Clone)/QA/Questions/QAQuestion(Clone)\nwait 4\nclick InterviewerCanSelectBubble(Clone)\n" +
                               "click Requirement(Clone)#5\nclick Thanks\nclick QAMode\nshow\nclick CV(Clone)/QA/Questions/QAQuestion(Clone)\nwait 4\n" +
                               "drag Letter(Clone) CV(Clone)\nwait 4\nshow\n" + "drag CV(Clone) Trash/InOutGroup/InBox\nclick Trash/BoxOut\nwait 5\n");
            // The answer bubble and the letter it leads to are already up in show 0.
            Assert.Contains("InterviewerCanSelectBubble(Clone) \"I ran the whole company, more or less.\"", shows[0]);
            Assert.Contains(Panel + "Letters/Letter(Clone)/Text \"The work described does not match the internship.\"", shows[0]);
            Assert.Contains("CV(Clone)/QA/Questions/QAQuestion(Clone) [Button] \"Ask about the CV\"", shows[0]);
            // Once asked, the internship certificate no longer offers its question.
            Assert.DoesNotContain("InternCret(Clone)/QA", shows[0]);
            Assert.Contains("InterviewerBubble(Clone) \"Every word of it.\"", shows[1]);
            Assert.Contains("InterviewerBubble(Clone) \"Well... I helped.\"", shows[1]);
            // The second applicant, rejected with the internship flagged through QA.
            var record = Records.Last();
            Assert.Equal((FaultTrashWithInspectPoint, InspectPointType.QA_WorkContent, true), (record.resultType, record.pointType, record.accurate));
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void Day_3_shocks_follow_a_lie_and_the_scanner_records_a_CV_in_range()
        {
            var scanned = new List<string>();
            // Show 0 comes one second after the call, before any lie. Shock is then pressed four
            // times, and show 1 comes after the last press. Show 2 follows a CV field and Thanks.
            // Show 3 follows a scan with nothing in range; show 4 follows a scan with the CV in
            // range.
            var shows = Day(3, "click Next\nwait 1\nshow\nclick Electric\nwait 4\nclick Electric\nwait 2\nclick Electric\nwait 2\nclick Electric\nshow\n" +
                               "drag SmallTable/Folder Desk\nclick CV(Clone)/Name\nclick Thanks\nshow\nclick SpyMode\nwait 1\nclick SpyCheck/Panel/Scan\nshow\n" +
                               "drag CV(Clone) SpyCheck/Panel/Range\nclick SpyCheck/Panel/Scan\nwait 1\nshow\n",
                () => InterviewManager.Instance.Subscribe<Event_SpyCharacter>(e => scanned.Add(e.characterID)));
            // Before the applicant lies, the button is not interactable.
            Assert.Contains(Panel + "Electric [Button] \"Shock\" (not interactable)", shows[0]);
            Assert.Contains("InterviewerBubble(Clone) \"Ow! Fine, once or twice.\"", shows[1]);
            Assert.Contains("InterviewerBubble(Clone) \"Ow! Stop, I lie all the time!\"", shows[1]);
            // After the last answer it is not interactable again.
            Assert.Contains(Panel + "Electric [Button] \"Shock\" (not interactable)", shows[1]);
            // pressed before the lie and after the last answer: nothing
            Assert.Equal(2, Records.Last().electricCount);
            // selecting is off and Thanks only tips on this day
            Assert.Empty(InterviewManager.Instance.clickDetector.SelectParams);
            Assert.Contains(Panel + "InspectTip/Group/Text \"Nothing to flag in this selection.\"", shows[2]);
            // no CV in range: nothing to scan
            Assert.Contains(Panel + "SpyCheck/Panel/Scan [Button] \"Scan\" (not interactable)", shows[3]);
            Assert.Contains(Panel + "SpyCheck/Panel/Success \"No record found.\"", shows[4]);
            // Only the scan made with the CV in range raised an event.
            Assert.Equal(new[] { "2004" }, scanned);
            Assert.Empty(TestWorld.Errors);
        }
    }
}
