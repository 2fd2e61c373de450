/*
 * Saved commodity state: ids verified so far, the owned commodity stacks, and ids queued for
 * delivery on the next UpdateDay.
 */
using System;
using System.Collections.Generic;
using ResumePlease.DormSystem.Config;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem
{
    [Serializable]
    public class DormCommoditySaveData
    {
        public List<string> verifieds = new List<string>();
        public List<CommodityModel> storage = new List<CommodityModel>();
        public List<string> readyGotList = new List<string>();
    }

}
