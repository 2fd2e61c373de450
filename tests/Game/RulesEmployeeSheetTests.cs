using System.Linq;
using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using Xunit;
using static ResumePlease.Interview.InterviewRecord.ResultType;
using static Tests.Game.RulesBackgroundTests;

namespace Tests.Game
{
    public class RulesEmployeeSheetTests
    {
        /// <summary>
        /// Day 8 (L_8): its first applicant meets the employee-sheet rules and answers the sheet's question; then one without a sheet and one too old, hired,
        /// one asking too much, whose salary is flagged and who is rejected, and the day's default applicant, who meets every rule.
        /// </summary>
        [Fact]
        public void Day_8_hiring_a_sheet_or_age_breaker_costs_the_rules_warning_and_penalty_and_the_salary_is_inspected()
        {
            string[] shows = Day(8, Open + "click QAMode\nclick EmployeeSheet(Clone)/QA/Questions/QAQuestion(Clone)\nwait 4\nshow\nclick QAMode\ndrag CV(Clone) Hire/InOutGroup/InBox\nclick Hire/BoxOut\nwait 5\n"
                + TestWorld.Applicant("Hire") + Open + "click EmployeeSheet(Clone)/DailySalary\nclick Requirement(Clone)#4\nclick Thanks\nwait 1\ndrag Letter(Clone) CV(Clone)\nwait 4\nshow\n"
                + "drag CV(Clone) Trash/InOutGroup/InBox\nclick Trash/BoxOut\nwait 5\n" + TestWorld.Applicant("Hire") + "show\n" + TestWorld.Applicant("Hire"));
            var records = LevelManager.Instance.interviewRecordQueue.ToArray();
            int salary(int i) => records[i].character.information.employeeSheet.dailySalary;
            Assert.Contains(Panel + $"Desk/EmployeeSheet(Clone)/DailySalary \"{salary(0)}P\"", shows[0]);
            Assert.Contains(Panel + "Desk/PermanentID(Clone)/BirthDate", shows[0]);
            Assert.Contains("\"Yes, HR filled it in on my last day.\"", shows[0]);
            Assert.True(salary(0) <= 300 && salary(2) > 300);
            Assert.Contains("CV(Clone)/LetterPosition/Letter(Clone)/Text \"The daily salary is above the limit.\"", shows[1]);
            foreach (var warning in new[] { "without an employee sheet", "of the wrong age" })
                Assert.Contains($"Warnings/Warning(Clone)/Text \"Hired an applicant {warning}.\nPenalty: 5p\"", shows[2]);
            Assert.Equal(new[] { PerfectionHire, FaultHire, FaultTrashWithInspectPoint, FaultHire, PerfectionHire }, records.Take(5).Select(r => r.resultType));
            Assert.Equal(new[] { 0, 5, 0, 5, 0 }, records.Take(5).Select(r => r.penalty));
            Assert.Equal(InspectPointType.I607, records[2].pointType);
            Assert.Empty(TestWorld.Errors);
        }
    }
}
