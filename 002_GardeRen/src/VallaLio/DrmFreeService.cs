/*
 * A GameService with no platform backend. Identity queries return fixed values: user 0, an empty
 * name, a white avatar and "en-US". Ticket, played-with and multiplayer calls do nothing, and
 * invites return false. CheckInternetConnectivity reports a failed result synchronously, so
 * subscribers to internetConnectivityCheckComplete run before the call returns. The four factory
 * overrides supply the DrmFree sub-services, which GameService.Initialize creates and initializes
 * in that order.
 */
using UnityEngine;
 
namespace VallaLio
{
    public class DrmFreeService : GameService
    {
        #region implemented abstract members of GameService
 
        public override ulong GetLocalUserID()
        {
            return 0;
        }
 
        public override string GetLocalUserName()
        {
            return "";
        }
 
        /// <summary>
        /// Never raises receiveAuthSessionTicket, so a caller waiting on that event gets no ticket.
        /// </summary>
        public override void RequestAuthSessionTicket()
        {
            
        }
 
        public override void CancelAuthTicket(GameAuthTicket ticket)
        {
            
        }
 
        public override UnityEngine.Texture GetUserAvatar(ulong userID)
        {
            // Texture2D.whiteTexture is a shared Unity texture and is returned for every user ID.
            return Texture2D.whiteTexture;
        }
 
        public override bool InviteUserToGame(ulong userID, string info)
        {
            return false;
        }
 
        public override void SetPlayedWith(ulong coplayerID)
        {
            
        }
 
        public override string GetLanguageCode()
        {
            return "en-US";
        }
 
        public override int GetGetEnterButtonAssign()
        {
            return 1;
        }
 
        public override void CheckInternetConnectivity()
        {
            // Constructed with passed = false, so every check reports no connectivity.
            OnInternetConnectivityCheckResult(new DrmFreeInternetConnectivityCheckResult());
        }
 
        public override void StartMultiplay(){}
        public override void StopMultiplay(){}
 
        #endregion
 
        #region implemented abstract members of GameService
        protected override GameService_Save CreateSaveService()
        {
            return new DrmFreeService_Save();
        }
 
        protected override GameService_Achievement CreateAchievementService()
        {
            return new DrmFreeService_Achievement();
        }
 
        protected override GameService_DLC CreateDLCService()
        {
            return new DrmFreeService_DLC();
        }
 
        protected override GameService_Stats CreateStatsService()
        {
            return new DrmFreeService_Stats();
        }
        #endregion
    }

    public class DrmFreeInternetConnectivityCheckResult : GameInternetConnectivityCheckResult
    {
        public DrmFreeInternetConnectivityCheckResult() : base(false)
        {
        }
    }
}
