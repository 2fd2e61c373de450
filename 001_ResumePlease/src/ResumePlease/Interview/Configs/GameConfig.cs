/*
 * Holds the game-wide configuration asset: dorm settings, document and permanent ID prefabs,
 * school lists, date ranges for generated data, settlement and rating tables, player level
 * thresholds, and assorted tuning numbers. Each top-level date string is parsed with
 * DateTime.Parse on the first read of its property and then cached, with default(DateTime) meaning
 * not yet parsed. DateTimeRange does the same for its own start and end. It can also be built from
 * DateTime values, in which case it stores both the values and yyyy-MM-dd strings.
 * GetEndSceneConfig looks up the scene settings for an ending.
 */
using System;
using System.Collections.Generic;
using ResumePlease.DormSystem.Config.So;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Helpers;
using static ResumePlease.Statistics;
using UnityEngine;
using GardeRen.ConfigSo;
using GardeRen.Core.Singletons;
using GardeRen4unity.DialogSystem;
using GardeRen4unity.Localization;
using UnityEngine.Serialization;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class DormGameConfig
    {
        /// <summary>
        /// Maps each mail head type to a sprite; nothing here enforces one entry per type.
        /// </summary>
        public List<IconConfig> iconValue = new List<IconConfig>();
        
        public List<SettlementRatingIconConfig> calendarIcon  = new List<SettlementRatingIconConfig>();
        
        /// <summary>
        /// Each entry pairs a day number with a dialog graph; the second list holds the entries
        /// named as automatic, and duplicate days are not prevented.
        /// </summary>
        public List<A02DialogConfig> a02DialogConfigs = new List<A02DialogConfig>();
        
        public List<A02DialogConfig> a02AutoDialogConfigs = new List<A02DialogConfig>();

        public CommoditySo dormUpgradeItem;
        
        public CommoditySo blackMarketActivationItem;
        
        public ForumUserSo playerForumUser;

        [Serializable]
        public class IconConfig
        {
            public MailHeadType type;
            public Sprite icon;
        }
        
        [Serializable]
        public class SettlementRatingIconConfig
        {
            public SettlementRatingEnum rating;
            public Sprite icon;
        }

        [Serializable]
        public class A02DialogConfig
        {
            public int day;
            public DialogSystemNodeGraph dialogGraph;
        }
    }
    
    [Serializable]
    public class CTRLConfig
    {
        /// <summary>
        /// Binds one CTRLType from the dorm system config to a Unity KeyCode.
        /// </summary>
        public DormSystem.Config.CTRLType type;
        public KeyCode keyCode;
    }
    
    [Serializable]
    public class EndSceneConfig
    {
        /// <summary>
        /// Each ending maps to a scene name and a failed flag; GetEndSceneConfig returns the first
        /// entry for a given ending.
        /// </summary>
        public GameEndingEnum ending;
        public string sceneName;
        public bool failed;
    }

    [Serializable]
    public class GameConfig : BaseConfigSo
    {
        public DormGameConfig dormGameConfig;

        public GameObject defaultTutorialPrefab;

        #region Document
        // base conifg
        public List<DocumentPrefabConfig> adultDocumentBaseConfig;
        /// <summary>
        /// Each entry pairs a DocumentEnum with a prefab; the adult list is kept apart from the
        /// base list.
        /// </summary>
        public List<DocumentPrefabConfig> documentBaseConfig;


        #endregion
        #region PermanentID

        public GameObject permanentIDTemporaryPrefab;
        public GameObject permanentIDPrefab;


        public string startDateTime;

        

        public LocalizationLabel1 temporaryTitle;
        public LocalizationLabel1 permanentTitle;

        #endregion

        #region Data

        public List<SchoolSo> provinceSchool;
        public List<SchoolSo> communitySchool;
        public List<SchoolSo> AETop3s;

        public string dateRightStart;

        /// <summary>
        /// Cache for RightDateStart; it is not refreshed if dateRightStart changes later, because
        /// only a default value triggers parsing.
        /// </summary>
        private DateTime _rightDateStart;

        public DateTime RightDateStart
        {
            get
            {
                // default(DateTime) serves as the not-yet-parsed marker, so a string that parses
                // to DateTime.MinValue is parsed again on every read.
                if (_rightDateStart == default(DateTime))
                {
                    // DateTime.Parse uses the current culture and throws on a null or malformed
                    // string, so a bad value shows up on the first read rather than at load.
                    _rightDateStart = DateTime.Parse(dateRightStart);
                }

                return _rightDateStart;
            }
        }

        public string dateRightEnd;

        private DateTime _rightDateEnd;

        public DateTime RightDateEnd
        {
            get
            {
                if (_rightDateEnd == default(DateTime))
                {
                    _rightDateEnd = DateTime.Parse(dateRightEnd);
                }

                return _rightDateEnd;
            }
        }

        /// <summary>
        /// The fault date pair follows the same lazy parse-and-cache pattern as the right date
        /// pair.
        /// </summary>
        public string dateFaultStart;

        private DateTime _faultDateStart;

        public DateTime FaultDateStart
        {
            get
            {
                if (_faultDateStart == default(DateTime))
                {
                    _faultDateStart = DateTime.Parse(dateFaultStart);
                }

                return _faultDateStart;
            }
        }

        public string dateFaultEnd;

        private DateTime _faultDateEnd;

        public DateTime FaultDateEnd
        {
            get
            {
                if (_faultDateEnd == default(DateTime))
                {
                    _faultDateEnd = DateTime.Parse(dateFaultEnd);
                }

                return _faultDateEnd;
            }
        }

        [Serializable]
        public class DateTimeRange
        {
            [SerializeField]
            private string start;

            [SerializeField]
            private string end;

            private DateTime _start;

            private DateTime _end;

            /// <summary>
            /// Leaves both strings null, so Start and End throw on first read unless serialization
            /// has filled them.
            /// </summary>
            public DateTimeRange()
            {
            }

            public DateTimeRange(DateTime start, DateTime end)
            {
                // Start and End return these preset cache values directly, so a range built in
                // code is never parsed.
                this._start = start;
                this._end = end;

                // The strings keep only the date part, so any time of day is lost if the range is
                // serialized and then parsed again.
                this.start = start.ToString("yyyy-MM-dd");
                this.end = end.ToString("yyyy-MM-dd");
            }

            public DateTime Start
            {
                get
                {
                    if (_start == default(DateTime))
                    {
                        _start = DateTime.Parse(this.start);
                    }

                    return _start;
                }
            }

            public DateTime End
            {
                get
                {
                    if (_end == default(DateTime))
                    {
                        _end = DateTime.Parse(this.end);
                    }

                    return _end;
                }
            }

            public DateTime RandomDateTime()
            {
                var start = Start;
                var end = End;

                // Reads both bounds first, parsing them if needed, then passes start and end to
                // DateTimeHelper in that order.
                return DateTimeHelper.RandomDateTime(start, end);
            }
        }

        /// <summary>
        /// Paired ranges named for valid and faulty birth dates and for valid and faulty ID expiry
        /// dates.
        /// </summary>
        public DateTimeRange birthRightDate;
        public DateTimeRange birthFaultDate;

        public DateTimeRange idExpiryRightDate;
        public DateTimeRange idExpiryFaultDate;

        #endregion

        #region Settle

        public DemoAssessmentConfig demoAssessmentConfig = new DemoAssessmentConfig();

        [Serializable]
        public class DemoAssessmentConfig
        {
            [Serializable]
            public class RatingConfig
            {
                public RatingLevel   ratingLevel;
                /// <summary>
                /// Holds the threshold for each rating level; the list keeps its authored order and
                /// is not sorted here.
                /// </summary>
                public int       ratingRatingThresholds;
                public Sprite icon;
            }
        
            public List<RatingConfig> ratingConfig = new List<RatingConfig>();
            
            public LocalizationLabel1 successTextHeadLabel;
            public LocalizationLabel1 faultTextHeadLabel;

            [Serializable]
            public class FeedbackInterivewCharacterConfig
            {
                public InterviewCharacterSo character;
                public LocalizationLabel1 label1;
            }
        
            public float showOptionAfterTime = 5f;
            
            /// <summary>
            /// Character and label pairs are kept in separate lists for success feedback and fault
            /// feedback.
            /// </summary>
            public List<FeedbackInterivewCharacterConfig>  feedbackInterivewCharacterConfigSuccess = new List<FeedbackInterivewCharacterConfig>();
            
            public List<FeedbackInterivewCharacterConfig>  feedbackInterivewCharacterConfigFault = new List<FeedbackInterivewCharacterConfig>();
        }

        public EasyModeConfig easyModeConfig = new EasyModeConfig();

        [Serializable]
        public class EasyModeConfig
        {
            public int bonus = 30;
        }

        public ControllerInputConfig controllerInputConfig = new ControllerInputConfig();

        [Serializable]
        public class ControllerInputConfig
        {
            public float sensitivity = 500;
        }

        public ScoreConfig scoreConfig = new ScoreConfig();

        [Serializable]
        public class ScoreConfig
        {
            /// <summary>
            /// Score-to-salary pairs, stored in authored order with no sorting or duplicate check
            /// here.
            /// </summary>
            public List<ScoreSalary> scoreSalary = new List<ScoreSalary>();

            [Serializable]
            public class ScoreSalary
            {
                public int score;
                public int salary;
            }
        }

        #endregion

        public string GetID()
        {
            // Returns the constant Config for every instance rather than a field value, and
            // IsEnable below always returns true.
            return "Config";
        }

        public bool IsEnable()
        {
            return true;
        }

        /// <summary>
        /// Field initializers are only defaults; values saved in the serialized asset replace them.
        /// </summary>
        public string  playerName                 = "C89";
        public float conversationTimeScale = 10;
        public float thanksActiveSoundDelay       = 0.5f;
        public float continueWorkHour             = 0.5f;
        public int   penalty                      = 5;
        public int   bounds                       = 20;
        public int   startAddBIDay                = 4;
        public float addBI                        = 2;
        public float faultAddBI                   = 1;
        public float otAddBI                      = 2;

        [Serializable]
        public class BILevel
        {
            /// <summary>
            /// Each BI level is a min and max float pair; nothing here checks that min does not
            /// exceed max or that levels do not overlap.
            /// </summary>
            public float min;
            public float max;
        }

        public List<BILevel> bILevels = new List<BILevel>();

        public PlayerLevelConfig playerLevelConfig = new PlayerLevelConfig();

        public List<EndSceneConfig> endSceneConfigs = new List<EndSceneConfig>();

        public List<SettlementRatingModel> settlementRatingModel = new List<SettlementRatingModel>();

        public List<SettlementConversationConfig> settlementConversation = new List<SettlementConversationConfig>();
        public EndSceneConfig GetEndSceneConfig(GameEndingEnum ending)
        {
            // List.Find returns the first entry with a matching ending, or null when none matches,
            // so later duplicates are never returned.
            return endSceneConfigs.Find(c => c.ending == ending);
        }
    }

    [Serializable]
    public class PlayerLevelConfig
    {
        /// <summary>
        /// Level-up requirements pair a level with the experience it needs, and position levels
        /// pair a level with a localized title.
        /// </summary>
        public List<LevelUpRequirement> levelUpRequirements = new();

        public List<PositionLevel> positionLevels = new();

        [Serializable]
        public class LevelUpRequirement
        {
            public enum UnlockType
            {
                /// <summary>
                /// The values are explicit, so serialized numbers stay tied to these members even
                /// if the declaration order changes.
                /// </summary>
                None = 0,
                NewWIKI = 1,
                NewCommodity = 2,
                MoreReferralCode = 3
            }

            [Serializable]
            public class UnlockItem
            {
                public UnlockType type;

                public CommoditySo commoditySo;
                
                public int addCount;
            }
            
            public int level;
            public int requiredExp;
        }

        [Serializable]
        public class PositionLevel
        {
            public int level;
            public LocalizationLabel1 positionName;
        }
    }

    [Serializable]
    public class SettlementConversationConfig
    {
        /// <summary>
        /// The range is a Vector2 of two floats paired with a list of labels; which component is
        /// the lower bound is not fixed here.
        /// </summary>
        public Vector2 range;
        public List<LocalizationLabel1> labels;
    }

    [Serializable]
    public class SettlementRatingModel
    {
        public SettlementRatingEnum   rating;
        public Sprite ratingRatingImages;
        public int       ratingRatingThresholds;
        public int       ratingAward;
    }
}
