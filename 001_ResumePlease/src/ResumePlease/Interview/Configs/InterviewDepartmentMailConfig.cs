/*
 * Defines a department mail: sender name and avatar, title and content, a mail type of text only
 * or task, a condition with a trigger asset, reply and task response labels, a task config, and an
 * appear day that defaults to 1. GetID and IsEnable expose the id and enable flag.
 */
using System;
using UnityEngine;
using GardeRen4unity.Configs;
using GardeRen.ConfigSo;
using GardeRen4unity.Localization;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class InterviewDepartmentMailConfig : BaseConfigSo
    {
        public enum MailCondition
        {
            None,
            CompleteTask,
        }

        public enum MailType
        {
            TextOnly,
            Task,
        }


        public string id;
        public bool enable = true;

        public bool IsEnable()
        {
            return enable;
        }


        public LocalizationLabel1 senderName;

        public Sprite senderAvatar;


        // 邮件属性
        public MailType        mailType;
        public LocalizationLabel1 title;
        public LocalizationLabel1 content;

        // 条件
        public MailCondition condition;
        public UTriggerSo    utrigger;

        private bool ShowReply()
        {
            // True only for text-only mails with hasReply set, so a task mail returns false even
            // when hasReply is true.
            return mailType == MailType.TextOnly && hasReply;
        }

        // 玩家回复
        public bool hasReply;
        public LocalizationLabel1 acceptTaskLocalization;
        public LocalizationLabel1 rejectTaskLocalization;

        public LocalizationLabel1 reply1Localization;
        public LocalizationLabel1 reply2Localization;

        // 任务内容
        private bool ShowTask()
        {
            // ShowTask and ShowReply split on mailType, so at most one of them is true for any
            // mail.
            return mailType == MailType.Task;
        }

        public InterviewDepartmentTaskConfig taskConfig;
        
        public string GetID()
        {
            return id;
        }

        public int appearDay = 1;
    }
}
