using System.Collections.Generic;
using ResumePlease.Interview;
using static ResumePlease.Interview.Configs.GameConfig;

namespace ResumePlease
{
    [System.Serializable]
    public class Statistics
    {
        /// <summary>
        /// 本局一共几个面试者
        /// </summary>
        public int totalInterviewCount = 0;

        /// <summary>
        /// 本局录用了几个面试者
        /// </summary>
        public int hireInteriviewCount = 0;

        /// <summary>
        /// 本局查看了几个面试者
        /// </summary>
        public int trashInterviewCount = 0;

        /// <summary>
        /// 本局准确判断录用查看了几个人
        /// </summary>
        public int totalAccurateInterviewCount = 0;

        /// <summary>
        /// 本局判断错误的人数
        /// </summary>
        public int totalFaultInterviewCount = 0;

        /// <summary>
        /// 本局是电子人的个数
        /// </summary>
        public int totalElectricInterviewCount = 0;

        /// <summary>
        /// 本局共获得的额外工资
        /// </summary>
        public int totalEarnedMoney = 0;


        /// <summary>
        /// 本局的评级：
        /// A:资深HR、
        /// B:金牌HR、
        /// C:一般HR
        /// D:脏鬼HR
        /// </summary>
        public enum RatingLevel
        {
            A,
            B,
            C,
            D
        }

        public DemoAssessmentConfig.RatingConfig GetRating()
        {
            var ratingConfigs = GameManager.Setting.demoAssessmentConfig.ratingConfig;
            // Percentage of accurate calls. Example: 8 accurate out of 10 gives 80. With no
            // interviews this is 0/0, which is NaN, so every comparison fails and the last entry is
            // returned.
            var accuracy = totalAccurateInterviewCount / (float)totalInterviewCount * 100;
            // The first entry whose threshold is met wins. Entries must therefore be ordered from
            // the highest threshold down, or a low threshold will hide the higher ones.
            for (int i = 0; i < ratingConfigs.Count; i++)
            {
                if (accuracy >= ratingConfigs[i].ratingRatingThresholds)
                    return ratingConfigs[i];
            }

            // Fallback when no threshold is met. It assumes the list is not empty.
            return ratingConfigs[ratingConfigs.Count - 1];
        }
    }

    /// <summary>
    /// 对话历史
    /// </summary>
    [System.Serializable]
    public class ConversationHistory
    {
        /// <summary>
        /// Keyed by document, holding the last conversation ID used for each.
        /// </summary>
        public Dictionary<Interview.Document.DocumentEnum, string> inspectsNotShowLastConversationId = new ();
        public Dictionary<InspectPointType, string> inspectsLastConversationId = new ();

        /// <summary>
        /// Kept separately from inspectsLastConversationId, so both maps can hold a different last
        /// ID for the same inspect point.
        /// </summary>
        public Dictionary<InspectPointType, string> trashWithPointLastConversationId = new ();
    }

    [System.Serializable]
    public class BIHistory
    {
        /// <summary>
        /// One BI value recorded per day.
        /// </summary>
        public int day;
        public float BI;
    }
}
