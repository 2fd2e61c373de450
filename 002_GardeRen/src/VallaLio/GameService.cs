using System;
using UnityEngine;
 
namespace VallaLio
{
    [DisallowMultipleComponent]
    public abstract class GameService : MonoBehaviour
    {
        private static GameService _instance;
        public static bool initialized { get; protected set; }
 
        public static GameService instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = CreateInstance();
                }
                return _instance;
            }
        }
 
        private GameService_Save _saveService;
        private GameService_Achievement _achievement;
        private GameService_DLC _dlcService;
        private GameService_Stats _statsService;
        public static GameService CreateInstance()
        {
            if (_instance == null)
            {
                var go = new GameObject("GameService");
#if UNITY_STANDALONE_WIN
                _instance = go.AddComponent<SteamService>();
#elif UNITY_STANDALONE_OSX
				_instance = go.AddComponent<SteamService>();
#elif UNITY_STANDALONE_LINUX
				_instance = go.AddComponent<SteamService>();
#elif UNITY_STANDALONE
				_instance = go.AddComponent<DrmFreeService>();
#endif
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
 
        public static GameService_Save saveService
        {
            get
            {
                return instance._saveService;
            }
        }
 
        public static GameService_Achievement achievement
        {
            get
            {
                return instance._achievement;
            }
        }
 
        public static GameService_DLC dlcService
        {
            get
            {
                return instance._dlcService;
            }
        }
 
        public static GameService_Stats statsService
        {
            get
            {
                return instance._statsService;
            }
        }
        
 
        public event Action<GameAuthTicket> receiveAuthSessionTicket;
        public event Action<GameInternetConnectivityCheckResult> internetConnectivityCheckComplete;
 
        public abstract ulong GetLocalUserID();
        public abstract string GetLocalUserName();
 
        public abstract void RequestAuthSessionTicket();
        public abstract void CancelAuthTicket(GameAuthTicket ticket);
 
        public abstract Texture GetUserAvatar(ulong userID);
 
        public abstract bool InviteUserToGame(ulong userID, string info);
 
        public abstract void SetPlayedWith(ulong coplayerID);
 
        public abstract string GetLanguageCode();
 
        public abstract int GetGetEnterButtonAssign();
 
        public abstract void CheckInternetConnectivity();
 
        public abstract void StartMultiplay();
 
        public abstract void StopMultiplay();
 
        static GameService()
        {
            initialized = false;
        }
 
        public virtual void Initialize()
        {
            if (initialized)
            {
                return;
            }
            initialized = true;
            _saveService = CreateSaveService();
            _saveService.Initialize();
 
            _achievement = CreateAchievementService();
            _achievement.Initialize();
 
            _dlcService = CreateDLCService();
            _dlcService.Initialize();
 
            _statsService = CreateStatsService();
            _statsService.Initialize();
        }
 
        protected virtual void OnDestroy()
        {
            if (_instance != this)
            {
                return;
            }
            _saveService.Destroy();
            _achievement.Destroy();
            _dlcService.Destroy();
            _statsService.Destroy();
            if (_instance != null)
            {
                Destroy(_instance.gameObject);
            }
            _instance = null;
            initialized = false;
        }
 
        protected virtual void Update()
        {
            _saveService.Update();
            _achievement.Update();
            _dlcService.Update();
            _statsService.Update();
        }
 
        protected void OnAuthSessionTicketResponse(GameAuthTicket ticket)
        {
            if (receiveAuthSessionTicket != null)
            {
                receiveAuthSessionTicket(ticket);
            }
        }
 
        protected void OnInternetConnectivityCheckResult(GameInternetConnectivityCheckResult result)
        {
            if (internetConnectivityCheckComplete != null)
            {
                internetConnectivityCheckComplete(result);
            }
        }
 
        protected abstract GameService_Save CreateSaveService();
        protected abstract GameService_Achievement CreateAchievementService();
        protected abstract GameService_DLC CreateDLCService();
        protected abstract GameService_Stats CreateStatsService();
 
    }
 
    public abstract class GameAuthTicket
    {
        public abstract string GetHexTicket();
    }
 
    public abstract class GameInternetConnectivityCheckResult
    {
        public readonly bool passed;
 
        public GameInternetConnectivityCheckResult(bool passed)
        {
            this.passed = passed;
        }
    }
}
