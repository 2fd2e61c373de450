/*
 * Keeps the live GameData for the running game and the PlayerData index of save slots, and writes
 * both through GameSaveHelper. Saving deep-copies the live data with a JSON round trip, gives the
 * copy a slot id and writes it to game_{id}.sav. It then refreshes that slot's SoltHeadData
 * summary, sorts the summaries newest first and rewrites pd.sav. LoadPlayerData should run before
 * slot operations, since every save or delete overwrites pd.sav with the in-memory summary list.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen.Save;

namespace ResumePlease
{
    public class GameSaveManager : SingletonEntity<GameSaveManager>
    {
        private PlayerData
            playerData =
                new PlayerData(); //游戏存档管理器维护的玩家存档数据，里面包含存档头信息列表，存档列表文件版本号等等，每当保存或读取新的时候会被刷新或读取

        /// <summary>
        /// Live game state. LoadGameData and NewGameData replace it wholesale, while saving only
        /// copies from it.
        /// </summary>
        private GameData gameData = new GameData();
        public PlayerData PlayerData => playerData;
        public GameData GameData => gameData;
        private const int SOLTCOUNT = 3;
        private const string PLAYERDATA_SAVEPATH = "pd.sav";
        private const string GAMESAVE_SAVEPATH = "game_{0}.sav";
        private int currentSolt = 0;


        #region Binding

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
        }

        #endregion

        #region Save

        public GameData SaveNewSolt()
        {
            var newGameData =
                JsonConvert.DeserializeObject<GameData>(
                    JsonConvert.SerializeObject(gameData)); //深拷贝当前的游戏数据
            // The copy gets a fresh Guid, so it becomes a new slot and the live gameData keeps its
            // own id.
            newGameData.id = Guid.NewGuid().ToString();
            newGameData.version = Application.version;
            Save(newGameData, false);
            return newGameData;
        }

        public GameData CoverCurrentSolt()
        {
            // Overwrites the slot whose id matches the live data, flagged as an auto save.
            return CoverSolt(gameData.id, true);
        }

        public GameData CoverSolt(string id, bool auto)
        {
            var saveData = GetSoltHeadData(id);
            var newGameData =
                JsonConvert.DeserializeObject<GameData>(
                    JsonConvert.SerializeObject(gameData)); //深拷贝当前的游戏数据
            // Keeping the caller's id lets Save find and update that slot's existing summary
            // instead of adding a new one.
            newGameData.id = id;
            Save(newGameData, auto);
            return newGameData;
        }

        public void DeleteSolt(string id)
        {
            var soltHeadData = playerData.soltHeadDatas.Find(item => item.id == id);
            if (soltHeadData != null)
            {
                playerData.soltHeadDatas.Remove(soltHeadData);
            }

            // The file is deleted even when no summary matched the id.
            GameSaveHelper.DeleteFile(string.Format(GAMESAVE_SAVEPATH, id));
            playerData.soltHeadDatas.Sort((x, y) => y.date.CompareTo(x.date));
            SavePlayerData();
        }

        private void Save(GameData data, bool auto)
        {
            // Data without an id is not written as a slot, and only pd.sav is rewritten.
            if (data == null || string.IsNullOrEmpty(data.id))
            {
                SavePlayerData();
                return;
            }

            var soltHeadData = playerData.soltHeadDatas.Find(item => item.id == data.id);
            if (soltHeadData == null)
            {
                soltHeadData = new SoltHeadData { id = data.id };
                playerData.soltHeadDatas.Add(soltHeadData);
            }

            soltHeadData.version = 0;
            soltHeadData.isAutoSave = auto;
            soltHeadData.date = DateTime.Now;
            soltHeadData.money = data.money;
            soltHeadData.day = data.currentDay;
            soltHeadData.state = data.state;
            soltHeadData.mentalValue = data.BI;
            GameSaveHelper.SaveFile(data, string.Format(GAMESAVE_SAVEPATH, data.id));
            // Comparing y to x sorts descending, so a slot saved today comes before one saved
            // yesterday.
            playerData.soltHeadDatas.Sort((x, y) => y.date.CompareTo(x.date));
            SavePlayerData();
        }

        #endregion

        #region PlayerData

        public SoltHeadData GetSoltHeadData(string id)
        {
            return playerData.soltHeadDatas.Find(item => item.id == id);
        }

        public void SavePlayerData()
        {
            GameSaveHelper.SaveFile(
                playerData,
                PLAYERDATA_SAVEPATH);
        }

        public void LoadPlayerData()
        {
            playerData = GameSaveHelper.LoadFile<PlayerData>(
                PLAYERDATA_SAVEPATH); //获取存档时自动刷新存档数据
            // If the helper returns null, an empty PlayerData takes its place, so later Find calls
            // work on an empty list.
            if (playerData == null)
            {
                playerData = new PlayerData();
            }
        }

        #endregion

        #region GameData

        public GameData LoadGameData(string id)
        {
            // Replaces the live data with whatever the helper returns, with no null fallback,
            // unlike LoadPlayerData.
            gameData = GameSaveHelper.LoadFile<GameData>(string.Format(GAMESAVE_SAVEPATH, id));
            return gameData;
        }

        public GameData NewGameData()
        {
            gameData = new GameData();
            // A fresh run starts at level 1 with a new id, so its first save adds a new slot.
            gameData.id = Guid.NewGuid().ToString();
            gameData.version = Application.version;
            gameData.level = 1;
            return gameData;
        }

        #endregion
    }
}
