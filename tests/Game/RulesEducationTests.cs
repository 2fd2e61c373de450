/*
 * Plays day 2 from the day-1 save. Three applicants are decided by script, then two breakers are
 * each flagged by their school and the second requirement: the first is trashed and the second
 * hired. The combined output is split on the day label so each show's text can be checked in
 * order. The interview record queue is then checked for result, penalty, accuracy and the
 * requirements each character breaks.
 */
using System.Linq;
using ResumePlease.Interview.Level;
using Xunit;
using static ResumePlease.Interview.InterviewRecord.ResultType;

namespace Tests.Game
{
    /// <summary>
    /// Day 2's education rules that letters flag (L_2: R10004, kept for its tutorial, and R10006), each broken by one of the day's last
    /// two applicants, both from a school R10002 excludes.
    /// </summary>
    public class RulesEducationTests
    {
        [Fact]
        public void Day_2_a_breaker_flagged_by_its_school_and_trashed_is_right_and_one_flagged_and_hired_costs_the_penalty()
        {
            TestWorld.Boot(TestWorld.SaveAt(1));
            // Opens the folder, pairs the CV's school with requirement #2, lets Thanks write the
            // letter, drags it onto the CV and shows; the decision is appended after it.
            const string Flag = "click Next\nwait 5\ndrag SmallTable/Folder Desk\nclick CV(Clone)/School\nclick Requirement(Clone)#2\nclick Thanks\nwait 1\ndrag Letter(Clone) CV(Clone)\nwait 4\nshow\n";
            string shown = TestWorld.Play(TestWorld.Sleep + "hold SecondaryPanel/Left/End 1\nwait 1\n" + TestWorld.Applicant("Trash") + TestWorld.Applicant("Trash")
                + TestWorld.Applicant("Hire") + Flag + "drag CV(Clone) Trash/InOutGroup/InBox\nclick Trash/BoxOut\nwait 5\n"
                + Flag + "drag CV(Clone) Hire/InOutGroup/InBox\nclick Hire/BoxOut\nwait 5\nshow\n");
            // Element 0 is the text before the first day label, so shows[1] to shows[3] are the
            // three shows in order.
            var shows = shown.Split("Interview(Clone)/Top/Day");
            Assert.Contains("Requirements/Requirement(Clone) [Toggle] off \"Graduates of the province's schools (Northgate, Eastport) must show their graduation certificate.\"", shows[1]);
            Assert.DoesNotContain("The graduation date on the certificate must be before today.", shows[1]);
            // each from another school, flagged by its school and R10002 (SchoolSucks)
            foreach (var show in shows.Skip(1).Take(2))
            {
                Assert.Contains("CV(Clone)/LetterPosition/Letter(Clone)/Text \"The school is not one the requirements accept.\"", show);
                Assert.Contains("InterviewerBubble(Clone) \"I know. It is a terrible school. I hoped you would not look.\"", show);
            }
            Assert.Contains("Warning(Clone)/Text \"Hired a graduate of a school the requirements exclude.\nPenalty: 5p\"", shows[3]);
            var records = LevelManager.Instance.interviewRecordQueue.Skip(2).ToList();
            // The first two records are the trashed openers and are skipped; the breaker flagged
            // and then hired still pays 5.
            Assert.Equal(new[] { (PerfectionHire, 0), (FaultTrashWithInspectPoint, 0), (InspectAndHire, 5) }, records.Select(r => (r.resultType, r.penalty)));
            Assert.True(records[1].accurate);
            Assert.Equal(new[] { "", "R10001,R10002,R10004,R10006", "R10002,R10006" },
                records.Select(r => string.Join(",", r.character.faultModel.requirementList.Select(q => q.type))));
            Assert.Empty(TestWorld.Errors);
        }
    }
}
