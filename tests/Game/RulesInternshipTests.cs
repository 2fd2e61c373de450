using System.Linq;
using System.Text.RegularExpressions;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Level.Requirements;
using Xunit;
using static ResumePlease.Interview.InterviewRecord.ResultType;
using ApplicantCategory = ResumePlease.Interview.Configs.InterviewCharacterConfig.ApplicantCategory;

namespace Tests.Game
{
    /// <summary>
    /// Day 3, the day without letters: its internship rules (R10101-R10106) and the rules no letter flags (R10003-R10005, R10304,
    /// R10302, R10305, R10401, R10403), a breaker of each after the day's two good applicants.
    /// </summary>
    public class RulesInternshipTests
    {
        [Fact]
        public void Day_3_hiring_a_breaker_of_a_rule_warns_and_costs_the_penalty_and_a_trashed_breaker_does_not()
        {
            TestWorld.Boot(TestWorld.SaveAt(2));
            string shown = TestWorld.Play(TestWorld.Sleep + "hold SecondaryPanel/Left/End 1\nwait 1\n" +
                string.Concat(Enumerable.Repeat(TestWorld.Applicant("Hire"), 7)) + TestWorld.Applicant("Trash") + "show\n"
                + string.Concat(Enumerable.Repeat(TestWorld.Applicant("Hire"), 7)) + "click Next\nwait 5\ndrag SmallTable/Folder Desk\nshow\n"
                + "drag CV(Clone) Hire/InOutGroup/InBox\nclick Hire/BoxOut\nwait 5\n");
            var records = LevelManager.Instance.interviewRecordQueue.ToArray();
            // C_2004 and C_2005 meet every rule; the fixed applicants 2 to 15 break rule 2 to 15 (and those it implies)
            Assert.Equal(new[] { (PerfectionHire, 0), (PerfectionHire, 0) }.Concat(Enumerable.Repeat((FaultHire, 5), 5)).Append((FaultTrash, 0))
                .Concat(Enumerable.Repeat((FaultHire, 5), 8)), records.Take(16).Select(r => (r.resultType, r.penalty)));
            var rules = LevelManager.Instance.LevelConfig.requirements.Select(r => r.requirementType).ToArray();
            for (int i = 2; i < 16; i++)
                Assert.Contains(rules[i], records[i].character.faultModel.requirementList.Select(r => r.type));
            // no letter can be made on day 3, so a trashed breaker is no mistake
            Assert.True(records[7].accurate);
            var warnings = Regex.Matches(shown, "Warning\\(Clone\\)/Text \"(.*)\nPenalty: 5p\"").Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(new[]
            {
                "Hired an applicant without the internships the requirements ask for.", "Hired an applicant without the internships the requirements ask for.",
                "Hired an applicant who did not bring every internship certificate.", "Hired an applicant who did not bring every internship certificate.",
                "Hired an applicant who does not meet the requirements."
            }, warnings.Take(5));
            Assert.Contains("Requirement(Clone) [Toggle] off \"No interns from Gravel & Sons.\"", shown);
            // the citizen (R10403's breaker) brings an adult's documents and no residence card
            Assert.Equal(ApplicantCategory.CAN, records[15].character.information.applicantCategory);
            Assert.Contains("Desk/MentalCert(Clone)", shown);
            // only the CV's empty internship lines of applicants with fewer than two are logged
            Assert.All(TestWorld.Errors, e => Assert.Contains("CompanyName", e));
        }
    }
}
