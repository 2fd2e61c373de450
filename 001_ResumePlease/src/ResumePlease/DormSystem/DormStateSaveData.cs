/*
 * Saved dorm state: the tier, the electricity flag, and the chosen BGM id, where -1 selects the
 * default.
 */
using ResumePlease.Interview.Configs;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem
{
    public class DormStateSaveData
    {
        public DormTierEnum dormTier;
        public bool electricity = true;
        public int bgmId = -1;
    }

}
