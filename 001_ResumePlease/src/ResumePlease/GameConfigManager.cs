/*
 * Keeps config objects grouped by config type and then by ID. InsertSo files each enabled config
 * from a GameScriptableObject into allConfigs. The first GetCache call for a type copies that
 * type's entries into a typed dictionary and list, and every later call and every named property
 * returns that same copy. Nothing in this class rebuilds a cache, so all InsertSo calls for a type
 * must come before that type is first read. The school list alone is filtered again on every read,
 * by the current level's day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ResumePlease.DormSystem;
using ResumePlease.DormSystem.Config;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Level;
using GardeRen.Achievement;
using GardeRen.ConfigSo;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;
using GardeRen4unity;

namespace ResumePlease
{
    public class GameConfigManager : SingletonEntity<GameConfigManager>
    {
        // 配置总表
        // key是?Config
        // value是key为ID，value为BaseConfigSo的字典
        private Dictionary<Type, Dictionary<string, BaseConfigSo>> allConfigs =
            new Dictionary<Type, Dictionary<string, BaseConfigSo>>();

        /// <summary>
        /// Maps a config type to its ConfigCache&lt;T&gt;, stored as object because each T gives a
        /// different generic type.
        /// </summary>
        private Dictionary<Type, object> cacheDicts = new Dictionary<Type, object>();

        public List<AchievementConfig> achievementList => GetConfigList<AchievementConfig>();
        public Dictionary<string, AchievementConfig> achievementDict => GetConfigDict<AchievementConfig>();

        public Dictionary<string, InterviewDepartmentMailConfig> interviewDepartmentMails => GetConfigDict<InterviewDepartmentMailConfig>();
        public List<InterviewDepartmentMailConfig> interviewDepartmentMailList => GetConfigList<InterviewDepartmentMailConfig>();
        
        public Dictionary<string, LevelConfig> levels => GetConfigDict<LevelConfig>();
        public List<LevelConfig> levelList => GetConfigList<LevelConfig>();
        
        public Dictionary<string, InterviewCharacterConfig> characters => GetConfigDict<InterviewCharacterConfig>();
        public List<InterviewCharacterConfig> characterList => GetConfigList<InterviewCharacterConfig>();

        /// <summary>
        /// Unlike the other properties, this builds a new filtered list on each access and depends
        /// on LevelManager having a LevelConfig.
        /// </summary>
        public List<SchoolConfig> schoolList => GetCurrentDayEnabledSchoolConfigs();
        public Dictionary<string, CompanyConfig> companies => GetConfigDict<CompanyConfig>();
        public List<CompanyConfig> companyList => GetConfigList<CompanyConfig>();
        
        public Dictionary<string, CommodityConfig> commodityDict => GetConfigDict<CommodityConfig>();
        public List<CommodityConfig> commodityList => GetConfigList<CommodityConfig>();

        public Dictionary<string, ConversationConfig> conversions => GetConfigDict<ConversationConfig>();
        public Dictionary<string, UTriggerConfig> utriggerDict => GetConfigDict<UTriggerConfig>();
        public List<UTriggerConfig> utriggerList => GetConfigList<UTriggerConfig>();
        
        public List<BillConfig> newBillList => GetConfigList<BillConfig>();
        public Dictionary<string, BillConfig> newBillDict => GetConfigDict<BillConfig>();
                
        public List<ItemToPayConfig> billList => GetConfigList<ItemToPayConfig>();

        public List<DecorationConfig> decorationList => GetConfigList<DecorationConfig>();

        public List<MailConfig> mailList => GetConfigList<MailConfig>();
        public Dictionary<string, MailConfig> mailDict => GetConfigDict<MailConfig>();

        public List<ForumItemConfig> forumItemList => GetConfigList<ForumItemConfig>();
        public List<ForumUserConfig> forumUserList => GetConfigList<ForumUserConfig>();
        public Dictionary<string, ForumUserConfig> forumUserDict => GetConfigDict<ForumUserConfig>();

        public List<LevelDormConfig> levelDormList => GetConfigList<LevelDormConfig>();

        public List<WikiConfig> wikiList => GetConfigList<WikiConfig>();
        public Dictionary<string, WikiConfig> wikiDict => GetConfigDict<WikiConfig>();

        /// <summary>
        /// Example: on day 2, a school with enableByDay true and enableDay 3 is dropped, one with
        /// enableDay 2 is kept, and one with enableByDay false is always kept.
        /// </summary>
        public List<SchoolConfig> GetCurrentDayEnabledSchoolConfigs()
        {
            var currentDay = LevelManager.Instance.LevelConfig.day;
            return
                GetConfigList<SchoolConfig>().Where(school => !school.enableByDay || school.enableDay <= currentDay).ToList();   
        }

        /// <summary>
        /// The bound is inclusive, so currentDay 2 keeps entries whose day is 2 or less. It filters
        /// the cached levelDormList.
        /// </summary>
        public List<LevelDormConfig> GetLevelConfigsUpToCurrentDay(int currentDay)
        {
            return levelDormList.Where(item => item.day <= currentDay).ToList();
        }

        public void InsertSo(GameScriptableObject so)
        {
            var type = so.ConfigType;
            // The inner dictionary for a type is created on the first insert of that type.
            if (!allConfigs.ContainsKey(type))
            {
                allConfigs.Add(type,new Dictionary<string, BaseConfigSo>());
            }
            var dict = allConfigs[type];
            var config = so.Config;
            // Disabled configs are never stored, so they don't appear in any list or dictionary.
            if (config.IsEnable())
            {
                try
                {
                    // Add throws on a duplicate ID, and on a null ID as well. The catch logs the
                    // asset name and the exception, and the entry inserted first is kept.
                    dict.Add(config.GetID(),config);

                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError(so.name);
                    UnityEngine.Debug.LogError(e);
                }
            }
        }

        public List<T> GetConfigList<T>() where T : class, BaseConfigSo
        {
            return GetCache<T>().valueList;
        }
        
        public Dictionary<string, T> GetConfigDict<T>() where T : class, BaseConfigSo
        {
           return GetCache<T>().valueDict;
        }

        public ConfigCache<T> GetCache<T>() where T : class, BaseConfigSo
        {
            // A cache is built only the first time a type is requested.
            if (!cacheDicts.ContainsKey(typeof(T)))
            {
                // 如果缓存没有这个字典，那么就创建一个new
                // 然后去总表里按照类型拿出来一个配置字典，把它缓存下来。
                var cache = new ConfigCache<T>();
                // If no config of this type was inserted yet, an empty cache is stored and stays
                // empty for later reads.
                if (allConfigs.TryGetValue(typeof(T), out var types))
                {
                    // The `as T` cast yields null for any stored entry that isn't a T. The key is
                    // still kept and the list gets a null in its place.
                    cache.valueDict = types.ToDictionary(pair => pair.Key, pair => pair.Value as T);
                    cache.valueList = types.Select(item => item.Value as T).ToList();
                }

                cacheDicts.Add(typeof(T), cache);
            }

            // Every caller receives this same instance, so a change to its list or dictionary is
            // seen by everyone.
            return cacheDicts[typeof(T)] as ConfigCache<T>;
        }

        /// <summary>
        /// Pairs the by-ID dictionary with a list of the same configs, and both start empty.
        /// </summary>
        public class ConfigCache<T> where T : class, BaseConfigSo
        {
            public Dictionary<string, T> valueDict = new Dictionary<string, T>();
            public List<T> valueList = new List<T>();
        }
    }
}
