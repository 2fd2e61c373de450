/*
 * Serializable player-wide save. It holds the list of save slot headers plus data kept across
 * runs: the highest cleared level (starting at 1), a cleared-game flag and statistics.
 * SoltHeadData carries the summary fields shown for one slot.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Statistic;

namespace ResumePlease
{
    /// <summary>
    /// 玩家存档 pd.sav：存档头列表与跨局数据
    /// </summary>
    [Serializable]
    public class PlayerData
    {
        /// <summary>
        /// 按时间从新到旧排列
        /// </summary>
        public List<SoltHeadData> soltHeadDatas = new List<SoltHeadData>();
        public int clearedMaxLevel = 1;
        public bool hasClearedGame;
        public PlayerStatisticData statisticData = new PlayerStatisticData();
    }

    /// <summary>
    /// 存档列表中显示的存档头
    /// </summary>
    [Serializable]
    public class SoltHeadData
    {
        public string id;
        public int version;
        public bool isAutoSave;
        public DateTime date;
        public int money;
        public int day;
        public SaveTimingState state;
        public float mentalValue;
    }
}
