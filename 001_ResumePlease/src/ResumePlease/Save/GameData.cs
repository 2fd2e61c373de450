/*
 * Serializable save data for one run, plus a generic per-day record list used for decorations and
 * forum topics. GameData holds progress counters, with level and currentDay starting at 1. It also
 * holds the save objects of the interview, dorm, mail, wiki and trigger systems. Each collection
 * is initialized, so a newly constructed instance starts with empty objects rather than null.
 * DailyRecordList keeps records tagged with a config id and a day number; lookups by id return the
 * last added match. ForumItemRecord adds a stored reply index and per-reply vote flags.
 */
using System;
using System.Collections.Generic;
using GardeRen.UTrigger;
using ResumePlease.DormSystem;
using ResumePlease.Interview;
using ResumePlease.Interview.Department;

namespace ResumePlease
{
    /// <summary>
    /// 一局游戏的存档数据 game_{id}.sav
    /// </summary>
    [Serializable]
    public class GameData
    {
        public string id;
        public string version;
        public GameModeEnum gameMode;
        public bool skipTutorial;
        public bool keepLevel;
        public bool hasSetUpDorm;
        public int level = 1;
        public int exp;
        public int currentDay = 1;
        public int dormDay;
        public int money;
        public int consecutiveOTDays;
        public float BI;
        public SaveTimingState state;

        public List<BIHistory> BIHistories = new List<BIHistory>();
        public Statistics statistics = new Statistics();
        public ConversationHistory conversationHistory = new ConversationHistory();
        public List<InterviewManager.SettlementModel> settlementHistories = new List<InterviewManager.SettlementModel>();
        public List<InterviewRecord> recordsHistories = new List<InterviewRecord>();
        public InterviewDepartmentTaskProgressSaveData departmentTaskProgressSaveData = new InterviewDepartmentTaskProgressSaveData();
        public InterviewDepartmentMailSaveData departmentMailSaveData = new InterviewDepartmentMailSaveData();
        public InterviewStateSaveData interviewStateSaveData = new InterviewStateSaveData();
        public DormStateSaveData dormStateSaveData = new DormStateSaveData();
        public List<MailSaveData> mailModels = new List<MailSaveData>();
        public List<DormBillSaveData> billSaveDatas = new List<DormBillSaveData>();
        public DormCommoditySaveData commoditySaveData = new DormCommoditySaveData();
        public List<string> mailActiveEventIds = new List<string>();
        public List<int> unlockCTRLs = new List<int>();
        public List<int> unlockDormBGMs = new List<int>();
        public List<int> unlockInterviewBGMs = new List<int>();
        public List<WikiSaveData> wikiSaveDatas = new List<WikiSaveData>();
        public DailyRecordList<ForumItemRecord> forumItemsDailyList = new DailyRecordList<ForumItemRecord>();
        public DailyRecordList<DecorationRecord> decorationAddToDormDailyList = new DailyRecordList<DecorationRecord>();
        public UTriggerContextSaveData uTriggerSaveData = new UTriggerContextSaveData();

        public void AddDecorationToDorm(string id)
        {
            // Stamps the record with the current day so HasRecord and GetRecordUptoDay can filter
            // by it. Repeated calls add separate records.
            decorationAddToDormDailyList.AddRecord(id, currentDay);
        }
    }

    /// <summary>
    /// 按天记录的列表
    /// </summary>
    [Serializable]
    public class DailyRecordList<T> where T : IRecord, new()
    {
        public List<T> records = new List<T>();

        public bool HasRecord(string id, int day)
        {
            // Both id and day must match, so the same id recorded on another day is not found.
            return records.Exists(item => item.configID == id && item.recordDay == day);
        }

        public T AddRecord(string id, int day)
        {
            // The new() constraint allows constructing T. The record is appended without checking
            // for an existing id and day, so callers wanting one record per pair must call
            // HasRecord first.
            var record = new T { configID = id, recordDay = day };
            records.Add(record);
            return record;
        }

        /// <summary>
        /// 最近的一条记录，没有时返回null
        /// </summary>
        public T GetRecordByID(string id)
        {
            // FindLast returns the match added most recently, or default(T) when none exists. For
            // class records such as the two below, that is null.
            return records.FindLast(item => item.configID == id);
        }

        public T GetOrAddRecordByID(string id)
        {
            var record = GetRecordByID(id);
            // A missing id is added with recordDay 0. GetRecordUptoDay then includes it for any
            // day of 0 or more, but HasRecord with a nonzero day does not find it.
            return record != null ? record : AddRecord(id, 0);
        }

        public List<T> GetRecordUptoDay(int day)
        {
            // Inclusive bound: day 3 returns every record whose day is 3 or less, in list order.
            return records.FindAll(item => item.recordDay <= day);
        }
    }

    [Serializable]
    public class DecorationRecord : IRecord
    {
        public string configID { get; set; }
        public int recordDay { get; set; }
    }

    /// <summary>
    /// 论坛话题的阅读、回复与投票记录
    /// </summary>
    [Serializable]
    public class ForumItemRecord : IRecord
    {
        public string configID { get; set; }
        public int recordDay { get; set; }
        /// <summary>
        /// Starts at -1 until a reply index is stored.
        /// </summary>
        public int playerReplyIndex = -1;
        public Dictionary<int, bool> votes = new Dictionary<int, bool>();

        public void SetVoteRecord(int replyIndex, bool votedUp)
        {
            // Overwrites any earlier vote on the same reply, so each reply keeps a single up or
            // down state.
            votes[replyIndex] = votedUp;
        }

        public void GetVoteRecord(int replyIndex, out bool hasVoted, out bool votedUp)
        {
            // When no vote is stored, hasVoted is false and TryGetValue sets votedUp to false.
            hasVoted = votes.TryGetValue(replyIndex, out votedUp);
        }
    }

    [Serializable]
    public class WikiSaveData
    {
        public string wikiConfigID;
        public bool unlocked;
    }

    [Serializable]
    public class MailSaveData
    {
        public string mailConfigID;
        public bool archived;
        public bool isReply;
        public int replyIndex;
    }
}
