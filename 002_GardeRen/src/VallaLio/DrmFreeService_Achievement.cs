/*
 * Achievement service that reports every unlock as successful without storing anything.
 */
using UnityEngine;
 
namespace VallaLio
{
    public class DrmFreeService_Achievement : GameService_Achievement
    {
        public override bool UnlockAchievement(AchievementBase achievement)
        {
            return true;
        }
    }
}
