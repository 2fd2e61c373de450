/*
 * Serializable save data for department referral tasks: active and completed lists of
 * TaskProgress, each holding its referral code count, success and failure counts, end day, state
 * and the characters referred for it.
 */
using System.Collections.Generic;

namespace ResumePlease.Interview.Department
{
    /// <summary>
    /// 任务进度存档数据
    /// </summary>
    [System.Serializable]
    public class InterviewDepartmentTaskProgressSaveData
    {
        /// <summary>
        /// 进行中的任务
        /// </summary>
        public List<TaskProgress> activeTasks = new List<TaskProgress>();

        /// <summary>
        /// 已完成的任务
        /// </summary>
        public List<TaskProgress> completedTasks = new List<TaskProgress>();
        
        /// <summary>
        /// One entry per counted referral, appended by the task context for both outcomes; score is
        /// the value compared with the task's needScore.
        /// </summary>
        public class ReferralCharacter
        {
            public string characterName;
            public string characterConfigId;
            // 总分
            public int score;
            // 是否推荐成功
            public bool isQualified;
        }

        [System.Serializable]
        public class TaskProgress
        {
            public enum State
            {
                /// <summary>
                /// InProgress is the first member, so a newly constructed TaskProgress starts in
                /// this state.
                /// </summary>
                InProgress,
                Completed,
                Failed,
                Overdue
            }

            /// <summary>
            /// 任务id
            /// </summary>
            public string taskId;
            /// <summary>
            /// 内推码
            /// </summary>
            public int remainingReferralCode;
            /// <summary>
            /// 推荐成功的求职者数量
            /// </summary>
            public int successfulReferrals;

            /// <summary>
            /// 推荐失败的求职者数量
            /// </summary>
            public int failedReferrals;

            /// <summary>
            /// 任务结束的天数
            /// </summary>
            public int completeDay;
            
            /// <summary>
            /// Stays InProgress while the task is active and becomes Completed, Failed or Overdue
            /// only at settlement.
            /// </summary>
            public State state;
            
            /// <summary>
            /// Starts as an empty list, so appending needs no null check.
            /// </summary>
            public List<ReferralCharacter> referralCharacters = new List<ReferralCharacter>();
        }
    }
}
