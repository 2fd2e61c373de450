/*
 * Describes a department task: a localized description, integer start and end times, an
 * auto-accept flag, and task content giving a count and a needed score. It also holds the salary,
 * experience and trigger configured for completion, and the salary and trigger configured for
 * failure.
 */
using System;
using GardeRen4unity.Configs;
using GardeRen4unity.Localization;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class InterviewDepartmentTaskConfig
    {
        [Serializable]
        public class TaskContent
        {
            public int count;
            public int needScore;
        }

        [Serializable]
        public class TaskCompleteActivate
        {
            public int salary;
            public int exp;
            public UTriggerSo trigger;
        }

        [Serializable]
        public class TaskFailActivate
        {
            public int salary;
            public UTriggerSo trigger;
        }

        public LocalizationLabel1 taskDescription;

        public int  taskStartTime;
        public int  taskEndTime;

        public bool autoAccept;
        
        public TaskCompleteActivate completeActivate;

        public TaskFailActivate failActivate;

        public TaskContent taskContent;
    }
}
