/*
 * Holds one owned commodity stack as saved data: its id, count, the day it was last acquired, and
 * whether it is verified. Config looks up the id in the shared commodity table and returns null
 * for unknown ids.
 */
using Newtonsoft.Json;
using ResumePlease.DormSystem.Config;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem
{
    [System.Serializable]
    public class CommodityModel
    {
        public string id;
        public int count;
        public int buyDay;
        public bool verified;

        [JsonIgnore]
        public CommodityConfig Config
        {
            get
            {
                if (!GameConfigManager.Instance.commodityDict.TryGetValue(id, out CommodityConfig config))
                {
                    return null;
                }
                return config;
            }
        }
    }
}
