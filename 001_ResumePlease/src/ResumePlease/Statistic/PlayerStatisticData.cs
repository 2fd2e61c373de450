/*
 * Serializable counters: named statistics keyed by string, and a count for each GameEndingEnum
 * value.
 */
using System;
using System.Collections.Generic;

namespace ResumePlease.Statistic
{
    [Serializable]
    public class PlayerStatisticData
    {
        public Dictionary<string, int> statisticData = new Dictionary<string, int>();
        public Dictionary<GameEndingEnum, int> endingData = new Dictionary<GameEndingEnum, int>();
    }
}
