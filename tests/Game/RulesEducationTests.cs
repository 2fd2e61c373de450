using System.Linq;
using ResumePlease.Interview.Level;
using Xunit;
using static ResumePlease.Interview.InterviewRecord.ResultType;

namespace Tests.Game
{
    /// <summary>Day 2's education rules (L_2: R10003-R10006), each broken by one of the day's last four applicants.</summary>
    public class RulesEducationTests
    {
        [Fact]
        public void Day_2_hiring_each_education_rules_breaker_warns_and_costs_the_penalty_and_the_good_one_does_not()
        {
            TestWorld.Boot(TestWorld.SaveAt(1));
            string shown = TestWorld.Play(TestWorld.Sleep + "hold SecondaryPanel/Left/End 1\nwait 1\n" + TestWorld.Applicant("Trash") + TestWorld.Applicant("Trash")
                + TestWorld.Applicant("Hire") + "show\nclick Next\nwait 5\ndrag SmallTable/Folder Desk\nshow\ndrag CV(Clone) Hire/InOutGroup/InBox\nclick Hire/BoxOut\nwait 5\n"
                + TestWorld.Applicant("Hire") + TestWorld.Applicant("Hire") + "click Next\nwait 5\ndrag SmallTable/Folder Desk\nclick GradCert(Clone)/School\nclick Requirement(Clone)#2\n"
                + "click Thanks\nwait 1\ndrag Letter(Clone) CV(Clone)\nwait 4\nshow\ndrag CV(Clone) Hire/InOutGroup/InBox\nclick Hire/BoxOut\nwait 5\nshow\n");
            var shows = shown.Split("Interview(Clone)/Top/Day");
            Assert.Contains("Requirements/Requirement(Clone) [Toggle] off \"The graduation date on the certificate must be before today.\"", shows[1]);
            Assert.Contains("Requirements/Requirement(Clone) [Toggle] off \"Northgate University graduates only.\"", shows[1]);
            Assert.DoesNotContain("Warning(Clone)/Text \"Hired", shows[1]);
            Assert.Matches("Desk/GradCert\\(Clone\\)/Date \"202[456]-", shows[2]);
            Assert.Equal(3, shows[3].Split("Warning(Clone)/Text \"Hired an applicant who does not meet the requirements.\nPenalty: 5p\"").Length - 1);
            // the last one, from another school, flagged by its school and R10002 (SchoolSucks), then hired all the same
            Assert.Contains("CV(Clone)/LetterPosition/Letter(Clone)/Text \"The school is not one the requirements accept.\"", shows[3]);
            Assert.Contains("InterviewerBubble(Clone) \"I know. It is a terrible school. I hoped you would not look.\"", shows[3]);
            Assert.Contains("Warning(Clone)/Text \"Hired a graduate of a school the requirements exclude.\nPenalty: 5p\"", shows[4]);
            var records = LevelManager.Instance.interviewRecordQueue.Skip(2).ToList();
            Assert.Equal(new[] { (PerfectionHire, 0), (FaultHire, 5), (FaultHire, 5), (FaultHire, 5), (InspectAndHire, 5) }, records.Select(r => (r.resultType, r.penalty)));
            Assert.Equal(new[] { "", "R10003", "R10001,R10004", "R10005", "R10002,R10006" },
                records.Select(r => string.Join(",", r.character.faultModel.requirementList.Select(q => q.type))));
            Assert.Empty(TestWorld.Errors);
        }
    }
}
