/*
 * Tracks referral tasks accepted from department mails, stored as TaskProgress entries in the save
 * data's active and completed lists. AcceptTask adds an active entry whose referral code count
 * equals the task's required count. CostReferralCode spends one code and tags the current
 * interview record with the task id. When an interview operation event arrives for a record that
 * carries a task id, the record is scored against the task and counted as a success or a failure.
 * Once the end day is reached, SettleTasks marks each active task Completed, Failed or Overdue,
 * moves it to the completed list and fires the matching trigger.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Level;
using GardeRen.UTrigger;

namespace ResumePlease.Interview.Department
{
    public class InterviewDepartmentTaskContext
    {
        public InterviewDepartmentTaskContext()
        {
            // Subscribing in the constructor means interview operations are counted from the
            // moment this context exists.
            LevelManager.Instance.Subscribe<Event_InterviewOperate>(this.OnInterviewOperate);
        }

        void OnInterviewOperate(Event_InterviewOperate operate)
        {
            InterviewRecord record = operate.record;
            // Records that were never tagged by CostReferralCode carry no task id and are ignored.
            if (string.IsNullOrEmpty(record.taskId))
            {
                return;
            }

            // Looks up the active entry only; tasks already moved to the completed list are not
            // found here.
            var task = this.GetTaskData(record.taskId);

            InterviewDepartmentMailConfig mailConfig =
                GameConfigManager.Instance.interviewDepartmentMails[record.taskId];
            var referralCharacter = new InterviewDepartmentTaskProgressSaveData.ReferralCharacter()
            {
                characterName = operate.record.character.information.name,
                characterConfigId = operate.record.character.Config.GetID(),
                score = operate.record.score,
            };
            // Counting stops once successes reach the required count: with count 3 and 3
            // successes, a fourth record is neither counted nor added to referralCharacters.
            if (mailConfig.taskConfig.taskContent.count <= task.successfulReferrals)
            {
                return;
            }
            // 判定
            if (mailConfig.taskConfig.taskContent.needScore > record.score || operate.record.Trash)
            {
                // 推荐失败
                task.failedReferrals++;
                // Reached when the score is below needScore or the record is trashed: with
                // needScore 80, a score of 75 fails, and 80 succeeds only if the record is not
                // trashed.
                referralCharacter.isQualified = false;
                // Listeners receive false for a failed referral; with no listener the call is
                // skipped.
                this.onReferral?.Invoke(false);
            }
            else
            {
                // 推荐成功
                task.successfulReferrals++;
                referralCharacter.isQualified = true;
                this.onReferral?.Invoke(true);
            }
            // The character is recorded for both outcomes, after the counters are updated.
            task.referralCharacters.Add(referralCharacter);
        }

        /// <summary>
        /// Filters the completed list by completeDay equal to today; Completed, Failed and Overdue
        /// tasks all end up in that list, so all three kinds are returned.
        /// </summary>
        public List<InterviewDepartmentTaskProgressSaveData.TaskProgress> GetTodayFinishedOrOverdueTasks()
        {
            var result = new List<InterviewDepartmentTaskProgressSaveData.TaskProgress>();
            foreach (var completedTask in GameSaveManager.Instance.GameData.departmentTaskProgressSaveData
                         .completedTasks)
            {
                if (completedTask.completeDay == GameSaveManager.Instance.GameData.currentDay)
                {
                    result.Add(completedTask);
                }
            }

            return result;
        }

        /// <summary>
        /// 用户选择接受任务，将任务数据加入到任务进度中
        /// </summary>
        public void AcceptTask(string id)
        {
            // The new entry starts with referral codes equal to the required count, so count 3
            // gives 3 codes, zero successes and failures, and state InProgress as the first enum
            // value.
            InterviewDepartmentTaskProgressSaveData saveData = GameSaveManager.Instance.GameData.departmentTaskProgressSaveData;

            // 检查任务是否已经被接受
            if (saveData.activeTasks.Exists(item => item.taskId == id))
            {
                // The duplicate check looks only at active tasks, so a task that is already in the
                // completed list can be accepted again.
                throw new Exception($"任务 {id} 已被领取过，不能重复接受");
            }

            // 创建新的任务进度
            var newTask = new InterviewDepartmentTaskProgressSaveData.TaskProgress()
            {
                taskId = id,
                remainingReferralCode = GameConfigManager.Instance.interviewDepartmentMails[id].taskConfig.taskContent.count
            };

            // 添加到进行中的任务列表
            saveData.activeTasks.Add(newTask);
        }

        /// <summary>
        /// Iterates the live save list, so the action must not add or remove active tasks, or the
        /// List enumerator throws.
        /// </summary>
        public void ForeachActiveTask(Action<InterviewDepartmentTaskProgressSaveData.TaskProgress> action)
        {
            var tasks = GameSaveManager.Instance.GameData.departmentTaskProgressSaveData.activeTasks;
            foreach (var task in tasks)
            {
                action?.Invoke(task);
            }
        }

        /// <summary>
        /// Same live-list rule as for active tasks applies to the completed list.
        /// </summary>
        public void ForeachCompletedTask(Action<InterviewDepartmentTaskProgressSaveData.TaskProgress> action)
        {
            var tasks = GameSaveManager.Instance.GameData.departmentTaskProgressSaveData.completedTasks;
            foreach (var task in tasks)
            {
                action?.Invoke(task);
            }
        }

        /// <summary>
        /// 获取用户接受的所有任务中的第一个任务id
        /// </summary>
        public string GetFirstActiveTaskId()
        {
            var tasks = GameSaveManager.Instance.GameData.departmentTaskProgressSaveData;
            // AcceptTask appends, so the first entry is the earliest accepted task still active;
            // null when none is active.
            return tasks.activeTasks.Count > 0 ? tasks.activeTasks[0].taskId : null;
        }

        public InterviewDepartmentTaskProgressSaveData.TaskProgress GetFirstActiveTaskProgress()
        {
            var tasks = GameSaveManager.Instance.GameData.departmentTaskProgressSaveData;
            return tasks.activeTasks.Count > 0 ? tasks.activeTasks[0] : null;
        }

        /// <summary>
        /// 获取任务数据
        /// </summary>
        public InterviewDepartmentTaskProgressSaveData.TaskProgress GetTaskData(string taskId)
        {
            // Returns null when no active task has this id, which includes tasks already settled.
            return GameSaveManager.Instance.GameData.departmentTaskProgressSaveData.activeTasks.Find(item =>
                item.taskId == taskId);
        }

        /// <summary>
        /// 根据任务id获取任务配置
        /// </summary>
        public InterviewDepartmentTaskConfig GetTaskConfig(string taskId)
        {
            return GameConfigManager.Instance.interviewDepartmentMails[taskId].taskConfig;
        }

        /// <summary>
        /// Raised after each successful spend of a code, once the record is tagged and the referral
        /// conversation is started.
        /// </summary>
        public Action onCostReferralCode;

        /// <summary>
        /// 指定任务消耗推荐码
        /// </summary>
        public void CostReferralCode(string taskId)
        {
            var taskData = this.GetTaskData(taskId);
            if (taskData == null)
            {
                throw new Exception($"任务 {taskId} 不存在");
            }

            // A missing task throws before the code count is checked.
            if (taskData.remainingReferralCode <= 0)
            {
                throw new Exception($"任务 {taskId} 内推码不足");
            }

            taskData.remainingReferralCode--;
            // Tagging the current record is what later routes that interview's outcome to this
            // task in OnInterviewOperate.
            LevelManager.Instance.currentInterviewRecord.taskId = taskId;
            ConversationManager.Instance.PlayReferral();
            this.onCostReferralCode?.Invoke();
        }

        /// <summary>
        /// Raised from OnInterviewOperate with true for a counted success and false for a counted
        /// failure.
        /// </summary>
        public onReferral onReferral;

        /// <summary>
        /// 结算任务，处理任务的完成和失败状态，并做相应的奖惩
        /// </summary>
        public void SettleTasks()
        {
            // 遍历激活的任务，批量结算
            var toProcess = new List<InterviewDepartmentTaskProgressSaveData.TaskProgress>();
            // Tasks are collected first and moved in a second loop, because removing from
            // activeTasks while enumerating it would throw.
            foreach (var task in GameSaveManager.Instance.GameData.departmentTaskProgressSaveData.activeTasks)
            {
                var config = GameConfigManager.Instance.interviewDepartmentMails[task.taskId];
                // Settles on or after the end day: with taskEndTime 5, the task is settled on day
                // 5 and on any later day it is still active.
                if (GameSaveManager.Instance.GameData.currentDay >= config.taskConfig.taskEndTime)
                {
                    // 只有没有额外消耗推荐码时才进行结算
                    if (task.remainingReferralCode == 0)
                    {
                        // 任务结束
                        // 判断是否成功
                        task.state = task.successfulReferrals >= config.taskConfig.taskContent.count
                            ? InterviewDepartmentTaskProgressSaveData.TaskProgress.State.Completed
                            : InterviewDepartmentTaskProgressSaveData.TaskProgress.State.Failed;
                        // With every code spent, count 2 and one success gives Failed, while two
                        // successes give Completed.
                        toProcess.Add(task);
                    }
                    else
                    {
                        // Any unspent code makes the task Overdue whatever its successes, for
                        // example count 2 with one code left.
                        task.state = InterviewDepartmentTaskProgressSaveData.TaskProgress.State.Overdue;
                        toProcess.Add(task);
                    }
                }
            }

            // 移动任务进度到完成列表中，然后处理成功或失败的奖惩

            foreach (var state in toProcess)
            {
                // 结算时间
                state.completeDay = GameSaveManager.Instance.GameData.currentDay;
                // 移动任务数据
                GameSaveManager.Instance.GameData.departmentTaskProgressSaveData.activeTasks.Remove(state);
                // completeDay was set to today just above, which is what
                // GetTodayFinishedOrOverdueTasks matches on.
                GameSaveManager.Instance.GameData.departmentTaskProgressSaveData.completedTasks.Add(state);

                var mailConfig = GameConfigManager.Instance.interviewDepartmentMails[state.taskId];
                

                // 触发成功或失败的任务
                if (state.state == InterviewDepartmentTaskProgressSaveData.TaskProgress.State.Completed)
                {
                    if (mailConfig.taskConfig.completeActivate.trigger != null)
                    {
                        UTriggerManager.Instance.CompleteUTrigger(mailConfig.taskConfig.completeActivate.trigger.config);
                    }
                }
                else
                {
                    // Both Failed and Overdue tasks reach this branch and fire the fail trigger.
                    if (mailConfig.taskConfig.failActivate.trigger != null)
                    {
                        UTriggerManager.Instance.CompleteUTrigger(mailConfig.taskConfig.failActivate.trigger.config);
                    }
                }
            }
        }
    }
}
