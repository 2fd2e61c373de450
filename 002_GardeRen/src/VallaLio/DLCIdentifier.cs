/*
 * Serializable record of one DLC's index and its identifier on each store platform.
 */
using System;
 
namespace VallaLio
{
    [Serializable]
    public class DLCIdentifier
    {
        public int index;
        public UInt32 steamIdentifier;
        public UInt64 wegameIdentifier;
        public string psnIdentifier;
        public string switchIdentifier;
    }
}
