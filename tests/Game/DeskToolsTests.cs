/*
 * Drives the interview desk on days 4 to 6, through scripts and, in later tests, by calling the
 * managers directly. StartDay continues a save made for the evening before at level 2 and sleeps
 * into the day before running a script. The assertions read the interview and settlement panels'
 * listings, GameData, LevelManager's interview records, the department task context and the logged
 * errors. The string constants are reusable script steps, and DayEnd ends with a show of the
 * settlement.
 */
using System;
using System.Linq;
using GardeRen.UTrigger;
using ResumePlease;
using ResumePlease.Interview;
using ResumePlease.Interview.Department;
using ResumePlease.Interview.Level;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    /// <summary>Days 4 and 5: score, department mail and referral tasks, news and wiki, overtime, stamps and the toolbar.</summary>
    public class DeskToolsTests
    {
        private const string Panel = "UIPanelCanvas_Interview/ResolutionSafeArea/Interview(Clone)/";
        private const string Settlement = "UIPanelCanvas_InterviewSettlement/ResolutionSafeArea/InterviewSettlement(Clone)/";
        /// <summary>
        /// Holding End for one second clocks in; the day 6 test shows that a 0.1 s hold does not.
        /// </summary>
        private const string ClockIn = "hold SecondaryPanel/Left/End 1\nwait 1\n";
        /// <summary>
        /// Calls the next applicant, waits for them to arrive, and drags their folder from the
        /// small table onto the desk.
        /// </summary>
        private const string Desk = "click Next\nwait 5\ndrag SmallTable/Folder Desk\n";
        /// <summary>
        /// Drops the CV into the hire in-box and presses the out box; the wait lets the applicant
        /// leave before the next step.
        /// </summary>
        private const string Hire = "drag CV(Clone) Hire/InOutGroup/InBox\nclick Hire/BoxOut\nwait 5\n";
        /// <summary>
        /// The 200 s wait runs the office clock past the day's end. Then Next, clock-out by holding
        /// End, and a wait before the settlement is shown.
        /// </summary>
        private const string DayEnd = "wait 200\nclick Next\nwait 2\nhold SecondaryPanel/Left/End 1\nwait 3\nshow\n";
        /// <summary>
        /// Puts the CV under the stapler and presses it, spending one referral.
        /// </summary>
        private const string Staple = "drag CV(Clone) Stapler/InBox\nclick Stapler/Button\nwait 4\n";

        /// <summary>
        /// Continue on the save of the evening before (a new one, level 2, unless given) and sleep: the day's interview,
        /// then the script; what the console showed.
        /// </summary>
        private static string StartDay(int day, string script = "", string save = null, Action<GameData> edit = null)
        {
            // An explicit save path, such as the one the game just wrote, skips building a new
            // save. The level is set before edit runs, so edit can override it or change anything
            // else.
            save ??= TestWorld.SaveAt(day - 1, data => { data.level = 2; edit?.Invoke(data); });
            TestWorld.Boot(save);
            // The Sleep prefix moves from the evening into the day before the test's own script
            // runs.
            return TestWorld.Play(TestWorld.Sleep + script);
        }

        [Fact]
        public void Scoring_counts_each_item_once_where_the_applicant_has_it_and_a_scored_hire_earns_the_tables_salary()
        {
            // the second click on the line and the department of a Northgate graduate score nothing
            string shown = StartDay(4, ClockIn + Desk + "click ScoreBtn\nclick InterviewerScoreBubble(Clone)\nclick InterviewerScoreBubble(Clone)\n"
                + "click GradCert(Clone)/DepartmentScore\nclick GradCert(Clone)/DepartmentScore\nwait 1\nshow\n" + Hire
                + Desk + "click ScoreBtn\nclick GradCert(Clone)/DepartmentScore\nwait 1\nshow\n" + Hire + DayEnd);
            Assert.Contains(Panel + "RightToolbar/Score/Items/ScoreItem(Clone) \"Computer science or IT graduate: +10\"", shown);
            Assert.Contains(Panel + "RightToolbar/Score/Value \"30\"", shown);
            Assert.Contains(Panel + "RightToolbar/Score/Value \"0\"", shown);
            // Scores are recorded in hire order: 30 for the first applicant, whose repeated clicks
            // added nothing, and 0 for the second.
            Assert.Equal(new[] { 30, 0 }, LevelManager.Instance.interviewRecordQueue.Select(r => r.score));
            // 30 points pay 10 in place of the day's 5
            Assert.Contains(Settlement + "Salary/Value \"(2) 15p\"", shown);
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void A_department_letter_asks_for_two_referrals_and_the_referred_hires_complete_its_task()
        {
            // The mail tab is opened and closed from the news line. The first applicant's stapler
            // is pressed once with no résumé under it before being stapled and hired. The second
            // applicant is stapled, shown while still unhired, then hired before the day ends.
            string shown = StartDay(4, ClockIn + "click Top/News\nclick MailTab\nshow\nclick Top/News\n"
                + Desk + "click ScoreBtn\nclick InterviewerScoreBubble(Clone)\nclick GradCert(Clone)/DepartmentScore\nclick Stapler/Button\nshow\n" + Staple + Hire
                + Desk + "click ScoreBtn\nclick InterviewerScoreBubble(Clone)\n" + Staple + "show\n" + Hire + DayEnd);
            Assert.Contains(Panel + "SecondaryPanel/Right/Mail/Title \"Referrals wanted\"", shown);
            // the stapler does nothing with no résumé over it
            Assert.Contains(Panel + "Stapler/Count \"2\"", shown);
            // Shown after the first referred hire with 30 points: the 20-point task counts it as
            // one of two, while the 30-point task still shows 0/1.
            Assert.Contains(Panel + "RightToolbar/Score/Quests/QuestBox(Clone)/Content \"Refer 1 applicant scoring 30 or more (0/1)\"", shown);
            Assert.Contains(Panel + "RightToolbar/Score/Quests/QuestBox(Clone)/Content \"Refer 2 applicants scoring 20 or more (1/2)\"", shown);
            // By this listing both referral codes are spent, and the stapler button is disabled.
            Assert.Contains(Panel + "Stapler/Button [Button] \"\" (not interactable)", shown);
            // Names are taken in hire order, so Person1 in the settlement is the first hire.
            var names = LevelManager.Instance.interviewRecordQueue.Select(r => r.character.information.name).ToArray();
            Assert.Contains(Settlement + $"Referral/People/Person1/Name \"{names[0]}\"", shown);
            Assert.Contains(Settlement + "Referral/People/Person2/Score \"20\"", shown);
            Assert.Contains(Settlement + "Referral/Title \"Referral bonus\"", shown);
            Assert.Contains(Settlement + "Referral/Exp \"10exp\"", shown);
            // referred hires are the task's, not the day's: the day's salary is nothing, the task pays 15 and 10 exp
            Assert.Contains(Settlement + "Total/Value \"15p\"", shown);
            var data = GameSaveManager.Instance.GameData;
            // Money and exp come only from the task's reward, since the day's own salary was
            // nothing.
            Assert.Equal((15, 10), (data.money, data.exp));
            Assert.Equal(InterviewDepartmentTaskProgressSaveData.TaskProgress.State.Completed, data.departmentTaskProgressSaveData.completedTasks.Single().state);
            Assert.True(UTriggerManager.Instance.WasCompleted("MailT4A"));
            Assert.Empty(TestWorld.Errors);

            // the next day the other task goes on, and the news that the accepted letter unlocks is in
            shown = StartDay(5, "show\n", UnityEngine.Application.persistentDataPath);
            Assert.Contains("Personnel thanks the desks that took its referral request.\"", shown);
            Assert.Equal("T4B", InterviewManager.Instance.taskContext.GetFirstActiveTaskId());
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void The_news_line_opens_the_days_news_and_the_wiki_unlocks_by_level_and_gives_its_item()
        {
            // a level 2 screener: the level 3 entry stays locked
            string shown = StartDay(4, ClockIn + "click Top/News\nshow\nclick WikiTab\nwait 1\nclick WikiEntry(Clone)#3\nshow\n"
                + "click WikiEntry(Clone)#2\nwait 1\nclick Claim\nshow\n");
            Assert.Contains(Panel + "SecondaryPanel/Right/News/News2 \"Score sheets arrive at every desk.\"", shown);
            Assert.Contains(Panel + "SecondaryPanel/Right/News/Requirement \"Day 4: score the applicants and refer the best\"", shown);
            // The Lv.3 entry is selected (toggle on) but stays locked, showing only its level.
            Assert.Contains(Panel + "SecondaryPanel/Right/Wiki/Entries/WikiEntry(Clone) [Toggle] on \"Lv.3\"", shown);
            Assert.Contains(Panel + "SecondaryPanel/Right/Wiki/ViewA/Locked/Level \"Lv.3\"", shown);
            Assert.DoesNotContain("ViewA/Content \"What senior screeners know.\"", shown);
            Assert.Contains(Panel + "SecondaryPanel/Right/Wiki/ViewB/Title \"Staff mug\"", shown);
            Assert.Contains(Panel + "SecondaryPanel/Right/Wiki/GotItem/Name \"Staff mug\"", shown);
            var data = GameSaveManager.Instance.GameData;
            // Claiming the level 2 entry's item adds Mug to the list of items ready to collect.
            Assert.Equal(new[] { "Mug" }, data.commoditySaveData.readyGotList);
            // One flag per wiki entry: the first two are unlocked at level 2, the third is not.
            Assert.Equal(new[] { true, true, false }, data.wikiSaveDatas.Select(w => w.unlocked));
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void Overtime_opens_at_the_day_end_runs_the_clock_on_and_the_settlement_counts_it()
        {
            // before the day ends the overtime button does nothing
            string shown = StartDay(5, ClockIn + "hold SecondaryPanel/Left/Overtime 1\n" + Desk + Hire + "wait 200\nclick Next\nwait 1\nshow\n"
                + "hold SecondaryPanel/Left/Overtime 1\nwait 3\nshow\n" + Desk + Hire + "wait 60\nclick Next\nwait 2\nhold SecondaryPanel/Left/End 1\nwait 3\nshow\n");
            // After the day ends, the listing shows the Overtime button, which the early hold
            // could not use.
            Assert.Contains(Panel + "SecondaryPanel/Left/Overtime [Button] \"Overtime\"\n", shown);
            Assert.Contains(Panel + "Top/Clock \"18:10\"", shown);
            // The first applicant was hired in normal hours and the second in overtime.
            Assert.Equal(new[] { false, true }, LevelManager.Instance.interviewRecordQueue.Select(r => r.ot));
            Assert.Contains(Settlement + "Salary/Value \"(2) 10p\"", shown);
            var settlement = InterviewManager.Instance.settlementModel;
            // The settlement model records that overtime happened and counts it once.
            Assert.Equal((true, 1), (settlement.ot, settlement.otCount));
            Assert.Equal(1, GameSaveManager.Instance.GameData.consecutiveOTDays);
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void The_toolbar_shows_the_stamps_and_keeps_the_score_tool_shut_on_a_day_without_scoring()
        {
            // a clock-in button let go too soon clocks nothing in
            string shown = StartDay(6, "hold SecondaryPanel/Left/End 0.1\nwait 1\nshow\n" + ClockIn + "click ScoreBtn\nclick SchoolStampBtn\nshow\nclick CompanyStampBtn\nshow\n");
            Assert.Contains(Panel + "SecondaryPanel/Left/End [Button] \"Clock in\"", shown);
            // On day 6 the Score button is disabled, so clicking it leaves the inspect state at
            // Basic.
            Assert.Contains(Panel + "RightToolbar/ScoreBtn [Button] \"Score\" (not interactable)", shown);
            Assert.Equal(InspectState.Basic, InspectManager.Instance.InspectState);
            Assert.Contains(Panel + "RightToolbar/SchoolStamp/Stamp3/Name \"Eastport Institute of Technology\"", shown);
            Assert.Contains(Panel + "RightToolbar/SchoolStamp/Stamp3/Departments \"Computer Science\nInformation Technology\n\"", shown);
            Assert.Contains(Panel + "RightToolbar/CompanyStamp/Stamp2/Description \"Lighting systems for offices and streets.\"", shown);
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void A_referral_counts_only_when_hired_at_the_tasks_score_and_a_task_settles_on_its_end_day()
        {
            StartDay(4);
            var tasks = InterviewManager.Instance.taskContext;
            var progress = GameSaveManager.Instance.GameData.departmentTaskProgressSaveData;
            // Advances to the next applicant, spends T4A's referral code on them, writes the score
            // and outcome onto the current record, and publishes the operate event the desk raises
            // after a decision.
            void Refer(int score, InterviewRecord.ResultType result)
            {
                LevelManager.Instance.NextCharacter();
                tasks.CostReferralCode("T4A");
                var record = LevelManager.Instance.currentInterviewRecord;
                (record.score, record.resultType, record.inspectComplete) = (score, result, true);
                LevelManager.Instance.Publish(new Event_InterviewOperate(record));
            }
            // Neither referral qualifies: the hire scored 10, and the 30-point applicant was
            // trashed rather than hired.
            Refer(10, InterviewRecord.ResultType.PerfectionHire);
            Refer(30, InterviewRecord.ResultType.PerfectionTrash);
            Assert.Equal(new[] { false, false }, tasks.GetTaskData("T4A").referralCharacters.Select(c => c.isQualified));

            // both codes spent with no qualified referral: failed on its end day; the other task ends tomorrow
            tasks.SettleTasks();
            var model = new InterviewManager.SettlementModel().DoSettlement(4);
            // The failed task costs 5 and gives no exp.
            Assert.Equal((-5, 0), (model.taskBonus, model.taskExp));
            Assert.Equal(InterviewDepartmentTaskProgressSaveData.TaskProgress.State.Failed, progress.completedTasks.Single().state);
            Assert.Equal("T4B", progress.activeTasks.Single().taskId);
            // a task whose code is still unspent on its end day is overdue
            GameSaveManager.Instance.GameData.currentDay = 5;
            tasks.SettleTasks();
            // On day 5, T4B's code is still unspent, so settling appends it as Overdue after the
            // failed T4A.
            Assert.Equal(InterviewDepartmentTaskProgressSaveData.TaskProgress.State.Overdue, progress.completedTasks.Last().state);
            Assert.Empty(TestWorld.Errors);
        }

        [Fact]
        public void Overtime_needs_the_day_end_is_taken_once_and_adds_the_configured_hours()
        {
            StartDay(5);
            var level = LevelManager.Instance;
            // Before the day ends, ContinueWork does not start overtime.
            level.ContinueWork();
            Assert.False(level.OT);
            // Advances the office timer by its remaining time plus one second, so it finishes
            // whatever is left. The callback is empty.
            void EndDay() => level.officeTimer.UpdateAsFinish(level.officeTimer.RemainTime + 1, () => { });
            EndDay();
            // max is the day's full length before any overtime is added.
            float max = level.officeTimer.MaxTime;
            level.ContinueWork();
            // half an hour of a nine-hour day of three minutes: ten seconds more
            Assert.Equal((true, max + 10f, new TimeSpan(18, 30, 0)), (level.OT, level.officeTimer.MaxTime, level.endTime));
            EndDay();
            level.ContinueWork();
            // A second overtime request is refused: MaxTime is unchanged and the day stays ended.
            Assert.Equal((max + 10f, true), (level.officeTimer.MaxTime, level.DayEnd));
            EngineLoop.Step();
            // Exactly one error is logged, and it comes from the refused second overtime.
            Assert.Equal(new[] { "已经加班过了，不能再加班了" }, TestWorld.Errors);

            // easy mode's two-minute day: its half hour is shorter in proportion
            StartDay(5, edit: data => data.gameMode = GameModeEnum.Easy);
            level = LevelManager.Instance;
            EndDay();
            max = level.officeTimer.MaxTime;
            level.ContinueWork();
            // 120 s over nine hours is 40/3 s per hour, so half an hour adds 20/3 s (about 6.667),
            // compared to three decimals.
            Assert.Equal(max + 20f / 3, level.officeTimer.MaxTime, 3);
        }

        [Fact]
        public void A_scored_hire_is_paid_by_the_score_table_and_a_trashed_or_unlisted_score_keeps_the_days_salary()
        {
            StartDay(4);
            // Three records are queued directly: a hired 30, a 30 trashed with a fault, and a
            // hired 25.
            foreach (var (score, result) in new[] { (30, InterviewRecord.ResultType.PerfectionHire), (30, InterviewRecord.ResultType.FaultTrash), (25, InterviewRecord.ResultType.PerfectionHire) })
                LevelManager.Instance.interviewRecordQueue.Enqueue(new InterviewRecord { score = score, resultType = result, accurate = true, inspectComplete = true });
            var model = new InterviewManager.SettlementModel().DoSettlement(4);
            // Each record earns the day's 5. Only the hired 30 is paid the table's 10 instead,
            // adding 5, for 15 + 5 = 20. The trashed 30 keeps 5, and the 25 has no table entry, so
            // it keeps 5 and logs the error below.
            Assert.Equal(3 * 5 + (10 - 5), model.salary);
            EngineLoop.Step();
            Assert.Equal(new[] { "结算时找不到得分25对应的奖金" }, TestWorld.Errors);
        }
    }
}
