using System.Collections.Generic;

namespace ResumePlease.Interview.Department
{
    /// <summary>
    /// 面试部门邮件系统存档数据
    /// 记录邮件的各种状态，如已读、选项选择、归档日期等
    /// </summary>
    [System.Serializable]
    public class InterviewDepartmentMailSaveData
    {
        /// <summary>
        /// 邮件状态列表
        /// </summary>
        public List<MailState> mailStates = new List<MailState>();

        /// <summary>
        /// 邮件状态
        /// </summary>
        public class MailState
        {
            public string mailId;

            /// <summary>
            /// 是否已读
            /// </summary>
            public bool isRead;

            /// <summary>
            /// 玩家选择的选项索引（-1表示未选择）
            /// </summary>
            public int selectedOption = -1;

            /// <summary>
            /// 是否已被归档
            /// </summary>
            public bool isArchived;

            /// <summary>
            /// 归档日期
            /// </summary>
            public int archiveDay = -1;
        }
    }
}
