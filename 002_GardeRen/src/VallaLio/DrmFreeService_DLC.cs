/*
 * Reports every DLC as installed once GameService.initialized is true, and none before that. The
 * identifier is never examined.
 */
using UnityEngine;
 
namespace VallaLio
{
    public class DrmFreeService_DLC : GameService_DLC
    {
        public override bool IsDLCInstalled(DLCIdentifier identifier)
        {
            if (!GameService.initialized)
            {
                return false;
            }
 
            return true;
        }
    }
}
