/*
 * Builds the mail list for the current day and keeps each mail's read, option and archive state in
 * the save data's department mail list. Setup filters the configured mails by appear day and by
 * the completion of a prerequisite trigger, and picks option 0 for auto-accept task mails that
 * have no stored choice yet. Choosing an option archives the mail, accepts the task through the
 * task context when option 0 is picked on a task mail, and publishes an event; reading only marks
 * the mail read. States are found by id with a linear Find, so the first state with a matching id
 * is the one used.
 */
using System.Linq;

using System;
using System.Collections.Generic;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Level;
using UnityEngine;
using GardeRen.Core;
using GardeRen.UTrigger;

namespace ResumePlease.Interview.Department
{
    public class InterviewDepartmentMailContext
    {
        /// <summary>
        /// Null until Setup runs, so CurrentDayMails returns null before then.
        /// </summary>
        List<InterviewDepartmentMailConfig> _currentDayMails;

        public List<InterviewDepartmentMailConfig> CurrentDayMails
        {
            get => this._currentDayMails;
        }

        public void Setup()
        {
            // A fresh list on every Setup, so calling it again rebuilds the list instead of
            // appending to it.
            this._currentDayMails = new List<InterviewDepartmentMailConfig>();
            int currentDay = LevelManager.Instance.LevelConfig.day;
            // Every mail with appearDay at or below today is kept; on day 3, mails for days 1, 2
            // and 3 all pass, so earlier mails stay visible on later days.
            var cds = GameConfigManager.Instance.interviewDepartmentMailList
                .Where((mail) => mail.appearDay <= currentDay)
                .ToList();
            foreach (var cd in cds)
            {
                // Only CompleteTask mails that have a trigger set are gated; a CompleteTask mail
                // with no trigger is always shown.
                if (cd.condition == InterviewDepartmentMailConfig.MailCondition.CompleteTask && cd.utrigger != null)
                {
                    //前置任务未完成的邮件不显示
                    if (!UTriggerManager.Instance.WasCompleted(cd.utrigger.config.Id))
                    {
                        continue;
                    }
                }

                if (cd.mailType == InterviewDepartmentMailConfig.MailType.Task && cd.taskConfig != null &&
                    cd.taskConfig.autoAccept)
                {
                    // A value below 0 means no option has been stored, so the automatic accept
                    // runs once per mail; this matters because AcceptTask throws when the task is
                    // already active.
                    if (this.GetMailSelectedOption(cd.GetID()) < 0)
                    {
                        // This goes through the same path as a player's choice, so it also
                        // archives the mail, accepts the task and publishes the event.
                        this.SetMailSelectedOption(cd, 0);
                    }
                }

                this._currentDayMails.Add(cd);
            }
        }

        /// <summary>
        /// 获取邮件的选中选项
        /// </summary>
        /// <param name="id">邮件ID</param>
        public int GetMailSelectedOption(string id)
        {
            var saveData = GameSaveManager.Instance.GameData.departmentMailSaveData;
            var mailState = saveData.mailStates.Find(item => item.mailId == id);
            if (mailState == null)
            {
                // -1 when the mail has no state yet, the same value that MailState uses for an
                // unselected mail.
                return -1;
            }

            return mailState.selectedOption;
        }

        /// <summary>
        /// 修改邮件的选中选项
        /// </summary>
        /// <param name="config">邮件配置</param>
        /// <param name="option">选项索引</param>
        public void SetMailSelectedOption(InterviewDepartmentMailConfig config, int option)
        {
            var saveData = GameSaveManager.Instance.GameData.departmentMailSaveData;

            //修改存档
            var mailState = saveData.mailStates.Find(item => item.mailId == config.GetID());
            // An existing state is updated in place: the new option replaces any earlier one and
            // archiveDay becomes today.
            if (mailState != null) 
            {
                mailState.selectedOption = option;
                mailState.isRead = true;
                mailState.isArchived = true;
                mailState.archiveDay = LevelManager.Instance.LevelConfig.day;
            }
            else
            {
                saveData.mailStates.Add(new InterviewDepartmentMailSaveData.MailState()
                {
                    mailId = config.GetID(),
                    selectedOption = option,
                    isRead = true,
                    isArchived = true,
                    archiveDay = LevelManager.Instance.LevelConfig.day,
                });
            }

            //特殊处理，如果是任务邮件则将任务写入系统，
            if (config.mailType == InterviewDepartmentMailConfig.MailType.Task)
            {
                // The save state is already written when this check runs, so an option other than
                // 0 or 1 on a task mail throws after storing it and without publishing the event.
                if (option == 0) //选择领取任务
                {
                    InterviewManager.Instance.taskContext.AcceptTask(config.GetID());
                }
                else if (option == 1) //拒绝任务
                {
                    // do nothing
                }
                else
                {
                    throw new Exception("Invalid mail option selected: " + option);
                }
            }

            // Published for every mail type, not only for task mails.
            GameManager.Instance.Publish(new Event_DepartmentMailOptionSelected(config.GetID(), option));
        }

        /// <summary>
        /// 获取邮件是否已读
        /// </summary>
        /// <param name="id">邮件ID</param>
        public bool GetMailIsRead(string id)
        {
            var saveData = GameSaveManager.Instance.GameData.departmentMailSaveData;
            var mailState = saveData.mailStates.Find(item => item.mailId == id);
            // A mail with no stored state reads as unread.
            return mailState != null && mailState.isRead;
        }

        /// <summary>
        /// 设置邮件已读
        /// </summary>
        /// <param name="config">邮件配置</param>
        public void SetMailRead(InterviewDepartmentMailConfig config)
        {
            if (config == null)
            {
                return;
            }

            var saveData = GameSaveManager.Instance.GameData.departmentMailSaveData;
            var mailId = config.GetID();
            var mailState = saveData.mailStates.Find(item => item.mailId == mailId);
            if (mailState != null)
            {
                mailState.isRead = true;
            }
            else
            {
                // The new state is read but not archived, and it keeps option -1, so
                // GetMailSelectedOption still reports it as unselected.
                saveData.mailStates.Add(new InterviewDepartmentMailSaveData.MailState()
                {
                    mailId = mailId,
                    selectedOption = -1,
                    isRead = true,
                    isArchived = false,
                    archiveDay = -1,
                });
            }
        }
    }
}
