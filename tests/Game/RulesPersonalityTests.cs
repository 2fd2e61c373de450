/*
 * Plays day 7 from the day-6 save, using Open from RulesBackgroundTests and a local Hire script,
 * and shows after each step so the split output can be checked per applicant. The first
 * applicant's certificate and hire are clean, and the second lacks a certificate and costs a
 * warning. The third is flagged on teamwork, the letter is dragged, and the applicant is hired
 * anyway.
 */
using System.Linq;
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using Xunit;
using static ResumePlease.Interview.InterviewRecord.ResultType;
using static Tests.Game.RulesBackgroundTests;

namespace Tests.Game
{
    /// <summary>Day 7's personality rules (L_7: R10501, R10502) and the personality certificate they bring to the desk.</summary>
    public class RulesPersonalityTests
    {
        private const string Hire = "drag CV(Clone) Hire/InOutGroup/InBox\nclick Hire/BoxOut\nwait 5\n";

        [Fact]
        public void Day_7_the_personality_certificate_shows_and_its_rules_breakers_warn_when_hired_and_can_be_flagged()
        {
            TestWorld.Boot(TestWorld.SaveAt(6));
            // Split on the day label: shows[1] and shows[2] cover the first applicant, shows[3]
            // and shows[4] the second, and shows[5] and shows[6] the third.
            var shows = TestWorld.Play(TestWorld.Sleep + "hold SecondaryPanel/Left/End 1\nwait 1\n" + Open + "show\n" + Hire + "show\n" + Open + "show\n" + Hire + "show\n"
                + Open + "click PersonalityCert(Clone)/Teamwork\nclick Requirement(Clone)#4\nclick Thanks\nwait 1\nshow\ndrag Letter(Clone) CV(Clone)\nwait 4\n" + Hire + "show\n").Split("Interview(Clone)/Top/Day");
            Assert.Contains("Requirements/Requirement(Clone) [Toggle] off \"Applicants must bring their personality certificate.\"", shows[1]);
            // The pattern accepts any teamwork value starting 0.6, 0.7 or 0.8, whatever the first
            // applicant has.
            Assert.Matches("Desk/PersonalityCert\\(Clone\\)/Teamwork \\[Slider\\] 0\\.[6-8]", shows[1]);
            Assert.Contains("Desk/PersonalityCert(Clone)/ExpirationDate \"20", shows[1]);
            Assert.DoesNotContain("Warning(Clone)", shows[2]);
            Assert.DoesNotContain("PersonalityCert(Clone)", shows[3]);
            Assert.Contains("Warning(Clone)/Text \"Hired an applicant without a personality certificate.\nPenalty: 5p\"", shows[4]);
            Assert.Contains("Letters/Letter(Clone)/Text \"Teamwork below the line.\"", shows[5]);
            Assert.Contains("Warning(Clone)/Text \"Hired an applicant whose teamwork is below the line.\nPenalty: 5p\"", shows[6]);
            // Flagging before hiring still costs 5, but the hire is recorded as InspectAndHire
            // with the teamwork point.
            Assert.Equal(new[] { (PerfectionHire, 0), (FaultHire, 5), (InspectAndHire, 5) },
                LevelManager.Instance.interviewRecordQueue.Select(r => (r.resultType, r.penalty)));
            Assert.Equal(InspectPointType.I602, LevelManager.Instance.interviewRecordQueue.Last().pointType);
            Assert.Empty(TestWorld.Errors);
        }
    }
}
