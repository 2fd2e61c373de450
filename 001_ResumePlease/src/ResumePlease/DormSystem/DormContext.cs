/*
 * Drives the dorm phase of each day and exposes the shared day state. Awake creates the mail, bill
 * and commodity sub-contexts. Setup loads the level config for the current day, hands each
 * sub-context its save data, sets BGM, weather sound and wallpapers, and publishes Event_DormIn.
 * UpdateDay and EndDay fan out to the three sub-contexts, and EndDay then either ends the game or
 * advances currentDay, saves, and loads the Game scene. Money, BI and the day counters live in
 * GameSaveManager's data, and changes to them are announced through published events.
 */
using System;
using System.Linq;
using DG.Tweening;
using ResumePlease.DormSystem.Bill;
using ResumePlease.DormSystem.Config;
using ResumePlease.DormSystem.UI;
using UnityEngine;
using UnityEngine.AddressableAssets;
using static ResumePlease.Interview.InterviewManager;
using ResumePlease.DormSystem.Tutorials;
using ResumePlease.Interview.Configs;
using GardeRen;
using GardeRen.Core.Singletons;
using GardeRen.UI;
using GardeRen4unity;
using GardeRen.UTrigger;
using GardeRen4unity.DialogSystem;
using ResumePlease.Interview.Helpers;

namespace ResumePlease.DormSystem
{
    public class Event_DormIn
    {
    }

    public class Event_DormOut
    {
    }

    public class DormContext : SingletonEntity<DormContext>
    {
        public SettlementModel currentDaySettlementModel;
        /// <summary>
        /// A pending ending stored by SetEnding. Setup resets it to None, and CheckEnding tests it
        /// before any other condition.
        /// </summary>
        private GameEndingEnum ending;
        public bool inTutorial = false;
        public bool init = false;

        public DormTutorial tutorial;
        private LevelDormConfig _config;

        /// <summary>
        /// The static and instance properties return the same object from the current game data.
        /// </summary>
        public static DormStateSaveData SaveData => GameSaveManager.Instance.GameData.dormStateSaveData;
        public DormStateSaveData saveData => GameSaveManager.Instance.GameData.dormStateSaveData;

        public int currentDay => GameSaveManager.Instance.GameData.currentDay;

        public int money => GameSaveManager.Instance.GameData.money;

        public float BI => GameSaveManager.Instance.GameData.BI;

        public int dormDay => GameSaveManager.Instance.GameData.dormDay;

        /// <summary>
        /// _config is assigned only in Setup, so currentWeather and Config depend on Setup having
        /// run.
        /// </summary>
        public Weather currentWeather => _config.weather;

        public LevelDormConfig Config => _config;

        /// <summary>
        /// Each sub-context is created only when absent, so an existing instance is kept rather
        /// than replaced.
        /// </summary>
        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            if(!DormMailContext.HasInstance())
                DormMailContext.CreateInstance();
            if(!DormBillContext.HasInstance())
                DormBillContext.CreateInstance();
            if(!DormCommodityContext.HasInstance())
                DormCommodityContext.CreateInstance();

            tutorial = new DormTutorial();
        }

        public void Setup()
        {
            var currentDay = GameSaveManager.Instance.GameData.currentDay;
            // Picks the level entry whose day equals currentDay. The next line reads its weather,
            // so each playable day needs an entry in levelDormList.
            _config = GameConfigManager.Instance.levelDormList.Find((item) => item.day == currentDay);
            var weather = _config.weather;
            ending = GameEndingEnum.None;
            DormMailContext.Instance.Setup(GameSaveManager.Instance.GameData.mailModels);
            DormBillContext.Instance.Setup(GameSaveManager.Instance.GameData.billSaveDatas);
            DormCommodityContext.Instance.Setup(GameSaveManager.Instance.GameData.commoditySaveData);
            RefreshBGM();

            // Weather maps to a sound according to dorm tier: the City tier uses the City_
            // variants. For example, Storm gives City_Thunder in the city and Thunder otherwise,
            // and any unlisted weather gives None.
            bool isCity = saveData.dormTier == DormTierEnum.City;
            WeatherSFXEnum weatherSFXEnum = default;
            // Weather type conversion
            switch (weather)
            {
                case Weather.Rain:
                    weatherSFXEnum = (isCity ? WeatherSFXEnum.City_Rain : WeatherSFXEnum.Rain);
                    break;
                case Weather.Snow:
                    weatherSFXEnum = (isCity ? WeatherSFXEnum.City_Snow : WeatherSFXEnum.Snow);
                    break;
                case Weather.Wind:
                    weatherSFXEnum = (isCity ? WeatherSFXEnum.City_Wind : WeatherSFXEnum.Wind);
                    break;
                case Weather.Storm:
                    weatherSFXEnum = (isCity ? WeatherSFXEnum.City_Thunder : WeatherSFXEnum.Thunder);
                    break;
                default:
                    weatherSFXEnum = WeatherSFXEnum.None;
                    break;
            }

            SingletonGlobalBehaviour<GameAudioManager>.Instance.SwitchWeatherSFX(weatherSFXEnum);

            // Refresh wallpapers for both WallpaperSwitchers
            var wallpaperSwitcher = GameObject.FindObjectOfType<WallpaperSwitcher>();
            if (wallpaperSwitcher != null)
            {
                wallpaperSwitcher.RefreshWallpapers();
            }

            var screenWallpaperSwitcher = GameObject.FindObjectOfType<ScreenWallpaperSwitcher>();
            if (screenWallpaperSwitcher != null)
            {
                screenWallpaperSwitcher.RefreshScreenWallpapers();
            }

            init = true;
            SingletonGlobalBehaviour<GameInputController>.Instance.SetUiNavigateEnabled(false);
            CursorManager.Instance.SetVimCursorState(true);
            GameManager.Instance.Publish(new Event_DormIn());
        }

        /// <summary>
        /// Resets BGM to None, stops weather sound, destroys the three sub-contexts, publishes
        /// Event_DormOut and force-ends any running dialog.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            SingletonGlobalBehaviour<GameAudioManager>.Instance.SwitchBgm(BGMTagEnum.None);
            SingletonGlobalBehaviour<GameAudioManager>.Instance.StopWeatherSFX();
            DormMailContext.DestroyInstance();
            DormBillContext.DestroyInstance();
            DormCommodityContext.DestroyInstance();
            GameManager.Instance.Publish(new Event_DormOut());

            DialogSystemManager.Instance.ForceEndDialog(false);
        }

        /// <summary>
        /// None is ignored, so this method can never clear an ending once it is set.
        /// </summary>
        public void SetEnding(GameEndingEnum ending)
        {
            if(ending == GameEndingEnum.None)
                return;
            this.ending = ending;
        }

        public void AddMoney(int value)
        {
            GameSaveManager.Instance.GameData.money += value;
            Publish(new Event_Dorm_MoneyChange()
            {
                money = GameSaveManager.Instance.GameData.money
            });
        }

        /// <summary>
        /// Clamps at zero: money 30 with a cost of 50 leaves 0. BuyCommodity checks CanCostMoney
        /// first, so shop purchases never reach the clamp.
        /// </summary>
        public void CostMoney(int value)
        {
            GameSaveManager.Instance.GameData.money =
                Math.Max(GameSaveManager.Instance.GameData.money - value, 0);
            Publish(new Event_Dorm_MoneyChange()
            {
                money = GameSaveManager.Instance.GameData.money
            });
        }

        public bool CanCostMoney(int value)
        {
            return GameSaveManager.Instance.GameData.money >= value;
        }

        /// <summary>
        /// dormDay records the last day the new-day step ran. When currentDay differs from it, this
        /// is the first UpdateDay of that day, so the one-time NewDay calls run and dormDay catches
        /// up. The sub-contexts' UpdateDay runs on every call. Finally the topmost panel is cast to
        /// DormPanelUI to show the assistant's auto dialog.
        /// </summary>
        public void UpdateDay()
        {
            var currentDay = GameSaveManager.Instance.GameData.currentDay;
            currentDaySettlementModel = GameSaveManager.Instance.GameData.settlementHistories
                .FirstOrDefault(s => s.day == currentDay);
            if (currentDay != GameSaveManager.Instance.GameData.dormDay)
            {
                // nextday
                GameSaveManager.Instance.GameData.dormDay = currentDay;
                // update mail
                DormMailContext.Instance.NewDay(currentDay);
                // update commodity
                DormCommodityContext.Instance.NewDay(currentDay);
            }

            DormMailContext.Instance.UpdateDay(currentDay);
            DormBillContext.Instance.UpdateDay(currentDay);
            DormCommodityContext.Instance.UpdateDay(currentDay);

            (GameUIManager.Instance.GetTopmostPanel() as DormPanelUI).assistantUI.ShowAutoDialog();
        }

        /// <summary>
        /// The sub-contexts finish the day before CheckEnding runs, because CheckEnding may end the
        /// game or leave the scene.
        /// </summary>
        public void EndDay()
        {
            var currentDay = GameSaveManager.Instance.GameData.currentDay;
            DormMailContext.Instance.EndDay(currentDay);
            DormBillContext.Instance.EndDay(currentDay);
            DormCommodityContext.Instance.EndDay(currentDay);
            CheckEnding();
        }

        /// <summary>
        /// Checks run in priority order: a pending ending, the day's BI limit (mentalBreakdown),
        /// the illegal-activity condition when the level config enables it, then five or more
        /// consecutive OT days. The next day loads only when none of them applies.
        /// </summary>
        private void CheckEnding()
        {
            if (ending == GameEndingEnum.None)
            {
                if (!BIHelper.DayBIInLimit(GameSaveManager.Instance.GameData.currentDay,
                        GameSaveManager.Instance.GameData.BI))
                {
                    GameManager.Instance.EndGame(GameEndingEnum.mentalBreakdown);
                    return;
                }

                if (DormContext.Instance.Config.checkIllegalActivityEnd)
                {
                    bool fit = false;
                    var config = DormContext.Instance.Config;
                    // The condition fits when the first two triggers are completed and neither the
                    // third nor the fourth is.
                    if (UTriggerManager.Instance.WasCompleted(config.illegalActivityEnd1.Config.GetID()) &&
                        UTriggerManager.Instance.WasCompleted(config.illegalActivityEnd2.Config.GetID()) &&
                        !UTriggerManager.Instance.WasCompleted(config.illegalActivityEnd3.Config.GetID()) &&
                        !UTriggerManager.Instance.WasCompleted(config.illegalActivityEnd4.Config.GetID()))
                    {
                        fit = true;
                    }

                    if (fit)
                    {
                        GameManager.Instance.EndGame(GameEndingEnum.Ending5illegalActivity);
                        return;
                    }
                }
                if(GameSaveManager.Instance.GameData.consecutiveOTDays >= 5){
                    GameManager.Instance.EndGame(GameEndingEnum.Ending5OTdeath);
                    return;
                }
            }
            else
            {
                GameManager.Instance.EndGame(ending);
                return;
            }

            LoadToGameScene();
        }

        /// <summary>
        /// hasSetUpDorm is cleared and currentDay incremented before saving, so the saved data
        /// already holds the next day. InterviewIn runs in the callback once the Game scene has
        /// loaded.
        /// </summary>
        private void LoadToGameScene()
        {
            GameSaveManager.Instance.GameData.hasSetUpDorm = false;
            GameSaveManager.Instance.GameData.currentDay++;
            GameSaveManager.Instance.SavePlayerData();
            GameSceneManager.Instance.LoadScene(
                "Game",
                () => { GameManager.Instance.InterviewIn(); }
            );
        }

        /// <summary>
        /// AddBI receives the negated value, so a positive recovery lowers BI. The event carries
        /// the resulting BI.
        /// </summary>
        public void RecoverBI(float value)
        {
            GameManager.Instance.AddBI(-value);
            Publish(new Event_Dorm_BIChange()
            {
                value = GameSaveManager.Instance.GameData.BI
            });
        }

        /// <summary>
        /// Electricity is on unless some unpaid bill has type Electricity. The change event is
        /// published only when the saved flag actually flips.
        /// </summary>
        public void RefreshElectricity()
        {
            bool electricity = true;

            DormBillContext.Instance.ForEachNotPaidBill((item) =>
            {
                if (item.config.type == BillConfig.BillType.Electricity)
                {
                    electricity = false;
                }
            });
            if (saveData.electricity != electricity)
            {
                saveData.electricity = electricity;
                Publish(new Event_Dorm_ElectricityChange
                {
                    electricity = electricity
                });
            }
        }
        
        
        /// <summary>
        /// A bgmId of -1, the default in DormStateSaveData, plays the Dormitory track. Any other
        /// value is cast to BGMTagEnum.
        /// </summary>
        public void RefreshBGM()
        {
            int bgmId = GameSaveManager.Instance.GameData.dormStateSaveData.bgmId;
            if (bgmId == -1)
            {
                SingletonGlobalBehaviour<GameAudioManager>.Instance.SwitchBgm(BGMTagEnum.Dormitory);
            }
            else
            {
                SingletonGlobalBehaviour<GameAudioManager>.Instance.SwitchBgm((BGMTagEnum) bgmId);
            }
        }
    }
}
