/*
 * Replays day 4 from the day-3 save through a shared helper that also sets whether the tutorial is
 * skipped. One test decides five applicants and checks the certificate's line, the matching
 * requirement and that no record costs a penalty. The other walks the certificate tutorial with it
 * on, once through its steps to the name-mismatch letter and once leaving it through its exit
 * window.
 */
using System.Linq;
using ResumePlease.Interview.Level;
using Xunit;
using static ResumePlease.Interview.InterviewRecord.ResultType;

namespace Tests.Game
{
    /// <summary>Day 4's mental certificate: its day's line, and its tutorial (Day5Tutorial) when Skip tutorial was off.</summary>
    public class RulesMentalTests
    {
        private const string Panel = "UIPanelCanvas_Interview/ResolutionSafeArea/Interview(Clone)/";
        // the folder opened while the applicant still greets, as the tutorial's first window points into the certificate
        private const string Open = "hold SecondaryPanel/Left/End 1\nwait 1\nclick Next\nwait 1\ndrag SmallTable/Folder Desk\nwait 15\n";

        /// <summary>
        /// Boots a fresh world on each call, so the second run in the tutorial test starts from the
        /// same save rather than continuing the first.
        /// </summary>
        private static string Day4(string script, bool skipTutorial = true)
        {
            TestWorld.Boot(TestWorld.SaveAt(3, data => data.skipTutorial = skipTutorial));
            return TestWorld.Play(TestWorld.Sleep + script);
        }

        /// <summary>R10304 stays on day 4 for the certificate it brings (its breaker is day 3's); every applicant meets it.</summary>
        [Fact]
        public void The_certificate_shows_the_days_line_and_a_good_certificate_costs_nothing()
        {
            string shown = Day4("hold SecondaryPanel/Left/End 1\nwait 1\n" + string.Concat(Enumerable.Repeat(TestWorld.Applicant("Hire"), 3))
                + "click Next\nwait 5\ndrag SmallTable/Folder Desk\nshow\ndrag CV(Clone) Hire/InOutGroup/InBox\nclick Hire/BoxOut\nwait 5\n" + TestWorld.Applicant("Hire"));
            // The slider's 0.35 is the same line as the 35% of the requirement checked next.
            Assert.Contains(Panel + "Desk/MentalCert(Clone)/StandardLine [Slider] 0.35", shown);
            Assert.Contains(Panel + "Requirements/Requirement(Clone) [Toggle] off \"Breakdown index on the mental certificate under 35%.\"", shown);
            var records = LevelManager.Instance.interviewRecordQueue;
            Assert.Equal(Enumerable.Repeat((PerfectionHire, 0), 5), records.Select(r => (r.resultType, r.penalty)));
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void The_mental_certificate_tutorial_runs_to_its_end_or_is_left_by_its_window()
        {
            string shown = Day4(Open + "show\nclick MentalCert(Clone)/Date\nwait 1\nshow\nclick Top/Date\nwait 1\nshow\n"
                + "click MentalCert(Clone)/Name\nclick CV(Clone)/Name\nclick Thanks\nwait 1\nshow\n", skipTutorial: false);
            // Skip(1) drops the text before the first day label, leaving one element per show.
            var shows = shown.Split(Panel + "Top/Day").Skip(1).ToArray();
            Assert.Contains(Panel + "Desk/MentalCert(Clone)/TutorialPoint1/Step1/Text \"A mental certificate comes with some applicants now. Select its assessment date.\"", shows[0]);
            Assert.Contains(Panel + "Tutorial5/Step2/Text", shows[1]);
            Assert.Contains(Panel + "Tutorial5/Step3/Text", shows[2]);
            // Clicking both names and then Thanks produces the mismatch letter, and by then the
            // tutorial's windows are gone.
            Assert.Contains(Panel + "Letters/Letter(Clone)/Text \"The names on the documents do not match.\"", shows[3]);
            Assert.DoesNotContain("Tutorial5", shows[3]);
            Assert.Empty(TestWorld.Errors);

            // Closing the first step and confirming the exit ends the tutorial; the applicant is
            // then trashed without a letter, which records FaultTrash rather than the
            // inspect-point variant.
            shown = Day4(Open + "click TutorialPoint1/Step1/Close\nclick Tutorial5/Exit/Confirm\nwait 1\nshow\n" + "drag CV(Clone) Trash/InOutGroup/InBox\nclick Trash/BoxOut\nwait 5\n"
                + TestWorld.Applicant("Hire"), skipTutorial: false);
            Assert.DoesNotContain("Tutorial5", shown);
            Assert.Equal(new[] { FaultTrash, PerfectionHire }, LevelManager.Instance.interviewRecordQueue.Select(r => r.resultType));
            Assert.Empty(TestWorld.Errors);
        }
    }
}
