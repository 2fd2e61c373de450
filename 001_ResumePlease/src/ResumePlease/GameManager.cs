/*
 * Boots the game and drives its top-level flow between menus, interviews and endings. Awake
 * creates the global singleton managers in a fixed order and sets up localization. It then starts
 * the asynchronous resource load with StartGame as its callback, so the static config, player
 * data, triggers, UI and scene are set up only once loading finishes. The other public methods
 * switch between the start menu, interview, afterwork, final interview and ending states, mostly
 * by disposing panels and pushing a new one inside a loading panel callback. It also keeps the
 * run's BI score clamped and mapped to a level index, and converts gained experience into player
 * levels.
 */
using System;
using System.Linq;
using Assets.Scripts.ResumePlease;
using GardeRen.Localization;
using GardeRen.UTrigger;
using ResumePlease.DormSystem;
using ResumePlease.Interview;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Level;
using ResumePlease.Statistic;
using ResumePlease.UI;
using VallaLio;
using UnityEngine;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.UI;
using GardeRen4unity;
using GardeRen4unity.DialogSystem;

namespace ResumePlease
{
    // 主要游戏管理,用于初始化游戏各个模块
    public class GameManager : SingletonEntity<GameManager>
    {
        private GameConfig _gameSetting; //静态设置数据
        /// <summary>
        /// Reads through Instance, so it holds no config until StartGame has copied it from
        /// GameResourceManager.
        /// </summary>
        public static GameConfig Setting => Instance._gameSetting;    //静态设置数据
        public GameConfig setting => _gameSetting;

        /// <summary>
        /// Raised by AddBI with the new index into setting.bILevels, and only when that index
        /// differs from BILevel.
        /// </summary>
        public event Action<int> onBILevelChange;

        /// <summary>
        /// Index into setting.bILevels for the current BI score; it starts at 0, so if the first
        /// computed index is also 0, no event is raised.
        /// </summary>
        public int BILevel;

        public GameModeEnum GameMode => SGM.GameData.gameMode;

        // 启动
        public override void Awake(params object[] initData)
        {
            base.Awake(initData);

            // BI
            GameService.CreateInstance();
            GameService.instance.Initialize();

            // 添加全局 component
            AddComponent<UpdateComponent>();

            // ----------------System Singleton ---------------------------
            // 游戏统计
            GameStatisticManager.CreateInstance();
            // 游戏设置
            GameSettingManager.CreateInstance();
            // Setup runs straight after creation, before any of the managers below exist.
            GameSettingManager.Instance.Setup();
            // U-Trigger
            UTriggerManager.CreateInstance();
            // 存档
            GameSaveManager.CreateInstance();
            //属性工厂注册
            GameAttributeTypeRegistryManager.CreateInstance();
            // 游戏配置
            GameConfigManager.CreateInstance();
            // 资源
            GameResourceManager.CreateInstance();
            // 本地化
            GameLocalizationManager.CreateInstance();
            // UI
            GameUIManager.CreateInstance();
            // 游戏时间
            GameTimeScaleManager.CreateInstance();
            // 对话
            DialogSystemManager.CreateInstance();
            // 场景
            GameSceneManager.CreateInstance();
            //属性注册表
            GameAttributeTypeRegistryManager.Instance.Setup();

            // Localization is configured before loading starts, from the language saved under the
            // "language" PlayerPrefs key.
            InitLocalization();

            // Loading runs as a coroutine, and StartGame is called at the end of the sequential
            // load, so anything that reads Setting must wait for it.
            GameResourceManager.Instance.StartLoad(StartGame);
        }

        // 初始化本地化
        private void InitLocalization()
        {
            //默认使用软件本地化作为游戏初始化语言           
            int language = PlayerPrefs.GetInt(
                "language",
                (int)GameLocalizationManager.GetSystemLanguage()
            );
            Debug.Log($"初始化本地化: {language}");
            GLM.Setup((Language)language);
            Debug.Log("本地化初始化完成");
        }

        /// <summary>
        /// Completion callback of GameResourceManager.StartLoad; once _gameSetting is filled here,
        /// Setting returns the loaded config.
        /// </summary>
        private void StartGame()
        {
            Debug.Log("加载完成,开始游戏");
            //游戏静态数据
            _gameSetting = GameResourceManager.Instance.GameSetting;
            //加载玩家数据
            SGM.LoadPlayerData();
            //加载UTrigger列表,先加载玩家配置保证解锁项
            UTM.Setup(SingletonEntity<GameConfigManager>.Instance.utriggerList);
            // 游戏UI
            GUM.Setup();
            // 游戏场景
            GameSceneManager.Instance.Setup();

            Debug.Log("游戏加载完成");
        }

        /// <summary>
        /// Every step runs inside the callback given to Show: all panels are disposed, the
        /// interview instance is destroyed, the Start panel is pushed, and only then is the loading
        /// panel hidden.
        /// </summary>
        public void ToStart()
        {
            LoadingPanel.Instance.Show(() =>
            {
                GUM.DisposeAllPanel();
                InterviewManager.DestroyInstance();
                GUM.PushPanel(UIPanelEnum.Start);
                LoadingPanel.Instance.Hide();
            });
        }

        public void InterviewIn()
        {
            // Find returns the first level whose day equals the saved current day, so a duplicate
            // day resolves to the earlier entry, and a day with no entry throws.
            LevelConfig level = GameConfigManager.Instance.levelList.Find(item => item.day == SGM.GameData.currentDay);
            if (level is not null)
                InterviewIn(level);
            else
                throw new Exception($"没有找到{SGM.GameData.currentDay}天关卡");
        }

        /// <summary>
        /// Panels are disposed before a fresh InterviewManager is created and set up for the level,
        /// and Event_InterviewIn is published only after that setup.
        /// </summary>
        private void InterviewIn(LevelConfig level)
        {
            GUM.DisposeAllPanel();
            // 初始化面试控制器
            InterviewManager.CreateInstance();
            // 初始化应聘场景
            InterviewManager.Instance.Setup(level);

            Publish(new Event_InterviewIn());

        }

        public void InterviewOut()
        {
            // The out event is published before any branching, so listeners get it on every path;
            // the flags are then tested as assessment, finalInterview, gameEnd, and the first true
            // one wins.
            Publish(new Event_InterviewOut());
            if (LevelManager.Instance.LevelConfig.assessment)
            {
                ToDemoAssessment();
            }
            else if (LevelManager.Instance.LevelConfig.finalInterview)
            {
                ToFinalInterview();
            }
            else if (LevelManager.Instance.LevelConfig.gameEnd)
            {
                ToFinalEnd();
            }
            else
            {
                // Taken now, before the callback destroys the interview instance, and passed as
                // the Afterwork panel's argument.
                AfterworkScene scene = LevelManager.Instance.AfterworkScene;
                LoadingPanel.Instance.Show(() =>
                {
                    GUM.DisposeAllPanel();
                    InterviewManager.DestroyInstance();
                    GUM.PushPanel(UIPanelEnum.Afterwork, scene);
                    LoadingPanel.Instance.Hide();
                });
            }
        }

        /// <summary>
        /// AddBI(0f) recomputes BILevel from the loaded score; the score changes only if it lies
        /// outside 0..100.
        /// </summary>
        public void LoadGame(string id)
        {
            SGA.SwitchBgm(BGMTagEnum.None, true);
            var data = SGM.LoadGameData(id);
            AddBI(0f); // 刷新BILevel
            // The loaded data is given a new random id and stamped with the running application
            // version.
            data.id = Guid.NewGuid().ToString();
            data.version = Application.version;
            // Trigger models are cleared before the saved ones load, so models from a previous run
            // do not carry over; entities are initialized only after the load.
            UTM.RemoveAllUTriggerModel();
            UTM.Load(data.uTriggerSaveData);
            UTM.InitializeUTriggerEntities();
            GameSceneManager.Instance.LoadScene("DormScene", readyLoadCallBack: () => GUM.DisposeAllPanel());
        }

        /// <summary>
        /// With keepLevel the run starts at the player's highest cleared level, e.g.
        /// clearedMaxLevel 3 gives level 3; otherwise data.level stays as NewGameData set it.
        /// </summary>
        public void NewGame(GameModeEnum mode, bool skipTutorial, bool keepLevel)
        {
            GameData data = SGM.NewGameData();
            AddBI(0f); // 刷新BILevel
            data.gameMode = mode;
            data.skipTutorial = skipTutorial;
            data.keepLevel = keepLevel;
            if (keepLevel)
                data.level = SGM.PlayerData.clearedMaxLevel;
            UTM.RemoveAllUTriggerModel();
            UTM.Load(data.uTriggerSaveData);
            UTM.InitializeUTriggerEntities();
            SGA.SwitchBgm(BGMTagEnum.None, true);
            GameSceneManager.Instance.LoadScene("OpeningScene");
        }

        public void EndGame(GameEndingEnum ending)
        {
            EndSceneConfig endSceneConfig = Setting.GetEndSceneConfig(ending);
            // Only noResidenceEnding sets the End1 statistic, and it sets it to 1 rather than
            // adding to it.
            if (ending == GameEndingEnum.noResidenceEnding)
                SingletonEntity<GameStatisticManager>.Instance.SetStatistic(GameStatisticType.End1, 1);
            // Only non-failed endings mark the game cleared and raise clearedMaxLevel, e.g.
            // cleared 2 with run level 4 gives 4, while cleared 5 with level 4 stays 5.
            if (!endSceneConfig.failed)
            {
                SGM.PlayerData.hasClearedGame = true;
                SGM.PlayerData.clearedMaxLevel = Math.Max(SGM.PlayerData.clearedMaxLevel, SGM.GameData.level);
            }
            // Every ending is recorded, failed or not, before the ending scene starts loading.
            SingletonEntity<GameStatisticManager>.Instance.AddEndingData(ending);
            GameSceneManager.Instance.LoadScene(endSceneConfig.sceneName, readyLoadCallBack: () =>
            {
                GUM.DisposeAllPanel();
                // The existence checks let this run from the dorm or from an interview, destroying
                // whichever instances are present.
                if (DormContext.HasInstance())
                    DormContext.DestroyInstance();
                if (InterviewManager.HasInstance())
                    InterviewManager.DestroyInstance();
            });
        }

        /// <summary>
        /// Same sequence as ToStart, except that DormContext is destroyed as well.
        /// </summary>
        public void ToMainMenu()
        {
            LoadingPanel.Instance.Show(() =>
            {
                GUM.DisposeAllPanel();
                InterviewManager.DestroyInstance();
                DormContext.DestroyInstance();
                GUM.PushPanel(UIPanelEnum.Start);
                LoadingPanel.Instance.Hide();
            });
        }

        public void ToEndInterview()
        {
            LoadingPanel.Instance.Show(() =>
            {
                GUM.DisposeAllPanel();
                InterviewManager.DestroyInstance();
                GUM.PushPanel(UIPanelEnum.EndInterview);
                LoadingPanel.Instance.Hide();
            });
        }

        /// <summary>
        /// Unlike the other transitions, this one only disposes panels and keeps InterviewManager
        /// alive.
        /// </summary>
        public void ToDemoAssessment()
        {
            LoadingPanel.Instance.Show(() =>
            {
                GUM.DisposeAllPanel();
                GUM.PushPanel(UIPanelEnum.DemoAssessment);
                LoadingPanel.Instance.Hide();
            });
        }

        /// <summary>
        /// 刷新BI分数,并更新BI等级
        /// </summary>
        /// <param name="value"></param>
        public void AddBI(int value)
        {
            AddBI((float)value);
        }

        /// <summary>
        /// 刷新BI分数,并更新BI等级
        /// </summary>
        /// <param name="value"></param>
        public void AddBI(float value)
        {
            // Example: BI 95 plus 10 gives 105, which is clamped to 100; BI 3 minus 5 gives -2,
            // which is clamped to 0.
            var BI = SGM.GameData.BI;
            BI += value;
            BI = Math.Min(100, Math.Max(0, BI)); // 规范化BI值
            SGM.GameData.BI = BI;

            // 根据BI值找出对应的等级index
            var bILevel = setting.bILevels.FirstOrDefault(level => BI >= level.min && BI <= level.max);
            // Ranges are inclusive at both ends and scanned in list order, so a score on a shared
            // boundary, e.g. 40 with ranges 0..40 and 40..70, takes the earlier level, and a score
            // that falls in a gap throws.
            if (bILevel is null)
                throw new Exception($"没有找到{BI}的BI等级");
            // The entry's position in bILevels is the value stored in BILevel and carried by the
            // event.
            var index = setting.bILevels.IndexOf(bILevel);
            if (index != BILevel)
            {
                BILevel = index;
                onBILevelChange?.Invoke(index);
            }
        }

        public void AddExp(int exp)
        {
            GameData gameData = SGM.GameData;
            //找到所需等级最大的项
            var playerLv = Setting.playerLevelConfig.levelUpRequirements.OrderByDescending(item => item.level).FirstOrDefault();
            // playerLv is the entry with the highest level number and acts as the cap; an empty
            // requirement list throws before any exp is added.
            if (playerLv is null)
                throw new Exception("没有找到等级配置");
            gameData.exp += exp;
            while (true)
            {
                // Holds the current exp total, which is compared with the current level's
                // requirement below.
                var requiredExp = gameData.exp;
                // 获取下一个等级与当前经验
                int currentLevel = gameData.level;

                var levelUpRequirement = Setting.playerLevelConfig.levelUpRequirements.Find(item => item.level == currentLevel);
                if (levelUpRequirement is null)
                    throw new Exception($"没有找到等级{currentLevel}的等级配置");

                // A requirement of -1 stops levelling at once and leaves exp as it is, without a
                // cap.
                if (levelUpRequirement.requiredExp == -1)
                    break;

                //如果等级已经最后,经验达到上限, 经验设置为上限
                if (currentLevel >= playerLv.level && requiredExp >= levelUpRequirement.requiredExp)
                {
                    // Example with requirements level 1 = 100 and level 2 = 200, 2 being highest:
                    // exp 50 plus 300 is 350; level 1 uses 100 to reach level 2 with 250, then the
                    // cap sets exp to 200.
                    gameData.exp = levelUpRequirement.requiredExp;
                    break;
                }

                // 如果当前经验不足,退出循环,无需升级
                if (requiredExp < levelUpRequirement.requiredExp)
                    break;

                // 升级扣除经验并增加等级
                gameData.level += 1;
                // Only the required amount is subtracted, so leftover exp rolls into the next
                // level's check in the same loop.
                gameData.exp -= levelUpRequirement.requiredExp;
            }
        }

        /// <summary>
        /// 进入终面
        /// </summary>
        public void ToFinalInterview()
        {
            LoadingPanel.Instance.Show(() =>
            {
                GUM.DisposeAllPanel();
                InterviewManager.DestroyInstance();
                GUM.PushPanel(UIPanelEnum.FinalInterview);
                LoadingPanel.Instance.Hide();
            });
        }

        /// <summary>
        /// 进入终面结局
        /// </summary>
        public void ToFinalEnd()
        {
            // Shares its teardown with ToFinalEnd_JobHop through DisposeAllPanelAndPushPanel; only
            // the pushed panel differs.
            DisposeAllPanelAndPushPanel(UIPanelEnum.FinalEnd);
        }

        /// <summary>
        /// 跳槽 进入终面结局
        /// </summary>
        public void ToFinalEnd_JobHop()
        {
            DisposeAllPanelAndPushPanel(UIPanelEnum.FinalEnd_JobHop);
        }

        /// <summary>
        /// 释放全部面板并推送面板
        /// </summary>
        /// <param name="panelEnum"></param>
        private void DisposeAllPanelAndPushPanel(UIPanelEnum panelEnum)
        {
            // Same sequence as ToEndInterview, with the panel to push passed in.
            LoadingPanel.Instance.Show(() =>
            {
                GUM.DisposeAllPanel();
                InterviewManager.DestroyInstance();
                GUM.PushPanel(panelEnum);
                LoadingPanel.Instance.Hide();
            });
        }
    }
}
