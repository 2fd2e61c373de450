/*
 * Gives short static names for frequently used singleton calls. Each member forwards straight to
 * the matching manager instance and adds no logic of its own.
 */
using GardeRen4unity;

namespace ResumePlease
{
    /// <summary>
    /// GameSaveManager.Instance的快捷方式
    /// </summary>
    public static class SGM
    {
        /// <summary>
        /// These properties read the instance on every access, so they return the manager's current
        /// GameData and PlayerData rather than a value captured earlier.
        /// </summary>
        public static GameData GameData => GameSaveManager.Instance.GameData;
        public static PlayerData PlayerData => GameSaveManager.Instance.PlayerData;
        public static GameData NewGameData() => GameSaveManager.Instance.NewGameData();
        public static void LoadPlayerData() => GameSaveManager.Instance.LoadPlayerData();
        public static GameData LoadGameData(string id) => GameSaveManager.Instance.LoadGameData(id);
    }

    /// <summary>
    /// GameUIManager.Instance的快捷方式
    /// </summary>
    public static class GUM
    {
        public static void Setup() => GameUIManager.Instance.Setup();
        public static void DisposeAllPanel() => GameUIManager.Instance.DisposeAllPanel();
        public static GameUIPanelBhv PushPanel(UIPanelEnum panelEnum, params object[] list) => GameUIManager.Instance.PushPanel(panelEnum, list);
    }

    /// <summary>
    /// 全局GameAudioManager的快捷方式
    /// </summary>
    public static class SGA
    {
        /// <summary>
        /// Unlike the others, this reaches the manager through SingletonGlobalBehaviour, and fading
        /// stays on unless withFade is false.
        /// </summary>
        public static void SwitchBgm(BGMTagEnum tagEnum, bool withFade = true) => SingletonGlobalBehaviour<GameAudioManager>.Instance.SwitchBgm(tagEnum, withFade);
    }

    /// <summary>
    /// GameConfigManager.Instance的快捷方式
    /// </summary>
    public static class SGC
    {
        public static void InsertSo(GameScriptableObject so) => GameConfigManager.Instance.InsertSo(so);
    }
}
