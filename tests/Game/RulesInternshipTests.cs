using System.Linq;
using System.Text.RegularExpressions;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Level.Requirements;
using Xunit;
using static ResumePlease.Interview.InterviewRecord.ResultType;

namespace Tests.Game
{
    /// <summary>Day 3's internship rules (R10101-R10106): a breaker of each after the day's two good applicants.</summary>
    public class RulesInternshipTests
    {
        [Fact]
        public void Day_3_hiring_a_breaker_of_an_internship_rule_warns_and_costs_the_penalty_and_a_trashed_breaker_does_not()
        {
            TestWorld.Boot(TestWorld.SaveAt(2));
            string shown = TestWorld.Play(TestWorld.Sleep + "hold SecondaryPanel/Left/End 1\nwait 1\n" +
                string.Concat(Enumerable.Repeat(TestWorld.Applicant("Hire"), 7)) + TestWorld.Applicant("Trash") + "show\n");
            var records = LevelManager.Instance.interviewRecordQueue.ToArray();
            // C_2004 and C_2005 meet every rule; the fixed applicants 2 to 7 break rule 2 to 7 (and those it implies)
            Assert.Equal(new[] { (PerfectionHire, 0), (PerfectionHire, 0), (FaultHire, 5), (FaultHire, 5), (FaultHire, 5), (FaultHire, 5), (FaultHire, 5), (FaultTrash, 0) },
                records.Select(r => (r.resultType, r.penalty)));
            for (int i = 2; i < 8; i++)
                Assert.Contains(RequirementEnum.R10101 + (i - 2) * 10, records[i].character.faultModel.requirementList.Select(r => r.type));
            // no letter can be made on day 3, so a trashed breaker is no mistake
            Assert.True(records[7].accurate);
            Assert.Equal(new[]
            {
                "Hired an applicant without the internships the requirements ask for.", "Hired an applicant without the internships the requirements ask for.",
                "Hired an applicant who did not bring every internship certificate.", "Hired an applicant who did not bring every internship certificate.",
                "Hired an applicant who does not meet the requirements."
            }, Regex.Matches(shown, "Warning\\(Clone\\)/Text \"(.*)\nPenalty: 5p\"").Select(m => m.Groups[1].Value));
            Assert.Contains("Requirement(Clone) [Toggle] off \"No interns from Gravel & Sons.\"", shown);
            // only the CV's empty internship lines of applicants with fewer than two are logged
            Assert.All(TestWorld.Errors, e => Assert.Contains("CompanyName", e));
        }
    }
}
