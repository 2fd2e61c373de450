/*
 * Shows one task's description, referral progress and end date, looked up by task id, and redraws
 * whenever the task context raises onReferral. SetConfig has to run before the first referral
 * event, because Refresh reads both the mail config and the progress through _taskId.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Department;
using ResumePlease.Interview.Helpers;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;

namespace ResumePlease.UI.Interview.Components
{
    public class QuestBoxItemUI : GameUIComponentBhv
    {
        public TextMeshProUGUI contentText;
        public TextMeshProUGUI dateText;
        private string _taskId;
        
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            InterviewManager.Instance.taskContext.onReferral += Refresh;
        }

        public override void OnCmpDestroy()
        {
            base.OnCmpDestroy();
            InterviewManager.Instance.taskContext.onReferral -= Refresh;
        }

        public void SetConfig(string taskId)
        {
            _taskId = taskId;
            this.Refresh();
        }

        void Refresh(bool a = false)
        {
            var mailConfig = GameConfigManager.Instance.interviewDepartmentMails[_taskId];
            var taskProgress = InterviewManager.Instance.taskContext.GetTaskData(_taskId);
            var taskContent = mailConfig.taskConfig.taskContent;
            // The description template receives count as {0} and needScore as {1}; progress is
            // then appended, so 2 successful referrals out of 5 adds "(2/5)".
            var description = string.Format(mailConfig.taskConfig.taskDescription.Value, taskContent.count, taskContent.needScore);
            description += string.Format("({0}/{1})", taskProgress.successfulReferrals, taskContent.count);
            contentText.SetLocalizationFont();
            contentText.text = description;
            dateText.text = DateTimeHelper.GetDateString(mailConfig.taskConfig.taskEndTime);
        }
    }
}
