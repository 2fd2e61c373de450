/*
 * Holds one achievement's identifier for each platform and whether it has been achieved.
 */
using UnityEngine;
 
namespace VallaLio
{
    public class AchievementBase
    {
        public string steamIdentifier;
        public int ps4Identifier;
        public int wegameIdentifier;
 
        public bool achieved;
    }
}
