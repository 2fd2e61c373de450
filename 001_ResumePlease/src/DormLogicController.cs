/*
 * Drives the dorm flow. It subscribes to named EventManager events in Awake and removes the same
 * handlers in OnDestroy. It switches among three UI roots (scene, screen and window) and tracks
 * the visible one in dormState. When the sheet is clicked it reports bill status and opens a
 * one-shot sleep confirmation. On Start it applies decoration effects once per setup, saves, and
 * broadcasts a BI change, reading day data from GameSaveManager and configs from
 * GameConfigManager.
 */
using Basic;
using System.Collections.Generic;
using ResumePlease;
using ResumePlease.DormSystem;
using UnityEngine;
using GardeRen.ConfigSo;
using GardeRen.Core.Singletons;
using GardeRen.Localization;
using GardeRen4unity.Configs;


/// <summary>
/// Dorm系统流程逻辑控制
/// </summary>
public class DormLogicController : MonoBehaviour
{
    /// <summary>
    /// Records which of the three UI roots is shown; each transition handler updates it alongside
    /// its SetActive calls.
    /// </summary>
    [SerializeField] private DormState dormState;
    [SerializeField] private GameObject dormScreenUI;
    [SerializeField] private GameObject dormSceneUI;
    [SerializeField] private GameObject dormWindowUI;
    /// <summary>
    /// Whether the player should still be told about unpaid bills; set from CheckBillPaid at start
    /// and after pay or delay events, and recomputed from DormBillContext on a sheet click.
    /// </summary>
    private bool needNotifyUnPaidBill = true;
    private bool needNotifySleep = true;
    void Awake()
    {
        // With no event manager nothing is registered, and OnDestroy makes the same check so it
        // never removes handlers that were never added.
        if (SingletonMono<EventManager>.Instance == null)
        {
            return;
        }
        SingletonMono<EventManager>.Instance.StartListening("DormChangeFromScreenToScene", OnDormChangeFromScreenToScene);
        SingletonMono<EventManager>.Instance.StartListening("DormOnClickScreen", OnDormOnClickScreen);
        SingletonMono<EventManager>.Instance.StartListening("OnClickPayBill", OnClickPayBill);
        SingletonMono<EventManager>.Instance.StartListening("DormOnClickWindow", OnDormOnClickWindow);
        SingletonMono<EventManager>.Instance.StartListening("DormChangeFromWindowToScene", OnDormChangeFromWindowToScene);
        SingletonMono<EventManager>.Instance.StartListening("DormOnClickSheet", OnDormOnClickSheet);
        // Paying and delaying both re-evaluate the unpaid-bill flag through the same handler.
        SingletonMono<EventManager>.Instance.StartListening("OnPaySuccess", UpdateHasNotifyUnPaidBill);
        SingletonMono<EventManager>.Instance.StartListening("OnDelaySuccess", UpdateHasNotifyUnPaidBill);
    }
    void OnDestroy()
    {
        if (SingletonMono<EventManager>.Instance == null)
        {
            return;
        }
        // Each registration from Awake is removed with the same delegate, so a destroyed
        // controller receives no further events.
        SingletonMono<EventManager>.Instance.StopListening("DormChangeFromScreenToScene", OnDormChangeFromScreenToScene);
        SingletonMono<EventManager>.Instance.StopListening("DormOnClickScreen", OnDormOnClickScreen);
        SingletonMono<EventManager>.Instance.StopListening("OnClickPayBill", OnClickPayBill);
        SingletonMono<EventManager>.Instance.StopListening("DormOnClickWindow", OnDormOnClickWindow);
        SingletonMono<EventManager>.Instance.StopListening("DormChangeFromWindowToScene", OnDormChangeFromWindowToScene);
        SingletonMono<EventManager>.Instance.StopListening("DormOnClickSheet", OnDormOnClickSheet);
        SingletonMono<EventManager>.Instance.StopListening("OnPaySuccess", UpdateHasNotifyUnPaidBill);
        SingletonMono<EventManager>.Instance.StopListening("OnDelaySuccess", UpdateHasNotifyUnPaidBill);
    }

    void Start()
    {
        //如果尚未开始第一天，则更新装饰效果
        if (!SingletonEntity<GameSaveManager>.Instance.GameData.hasSetUpDorm)
        {
            UpdateDecorationEffect();
            // Set after applying, so a later Start on the same save data does not fire the daily
            // effects a second time.
            SingletonEntity<GameSaveManager>.Instance.GameData.hasSetUpDorm = true;
        }

        // Saves on every Start, which also persists the hasSetUpDorm change above.
        SingletonEntity<GameSaveManager>.Instance.SavePlayerData();

        //更新当前的BI涨跌
        SingletonMono<EventManager>.Instance.TriggerEvent("OnBIChange", null);
        // Passing null is fine because the handler never reads its message.
        UpdateHasNotifyUnPaidBill(null);
    }

    public static LevelDormConfig GetCurrentLevelDormConfig()
    {
        // List.Find returns the first entry whose day equals the saved current day, or null when
        // none matches.
        return SingletonEntity<GameConfigManager>.Instance.levelDormList
            .Find(item => item.day == SingletonEntity<GameSaveManager>.Instance.GameData.currentDay);
    }

    private void UpdateDecorationEffect()
    {
        var dormDecorationConfigs = SingletonEntity<GameConfigManager>.Instance.decorationList;
        int day = SingletonEntity<GameSaveManager>.Instance.GameData.currentDay;
        // Only records up to the current day are considered; each carries a config id and the day
        // it was added.
        List<DecorationRecord> records = SingletonEntity<GameSaveManager>.Instance.GameData.decorationAddToDormDailyList.GetRecordUptoDay(day);
        foreach (var cur in records)
        {
            DecorationConfig config = dormDecorationConfigs.Find(d => d.id == cur.configID);
            // Records whose id matches no decoration config are skipped without error.
            if (config == null)
            {
                continue;
            }

            // The window is inclusive: a decoration added on day 3 with dayToStay 2 fires on days
            // 3, 4 and 5 (5 - 3 = 2 <= 2) and stops on day 6.
            if (day - cur.recordDay <= config.dayToStay)
            {
                foreach (var eventName in config.dailyEffectEventName)
                {
                    //呼出方法，触发事件
                    SingletonMono<EventManager>.Instance.TriggerEvent(eventName, null);
                }
            }
        }
    }

    public void OnClickPayBill(Dictionary<string, object> message)
    {
        throw new System.NotImplementedException("旧的已经废弃");
    }

    public static bool CheckBillPaid()
    {
        return false;
    }   

    private void UpdateHasNotifyUnPaidBill(Dictionary<string, object> message)
    {
        needNotifyUnPaidBill = !CheckBillPaid();
    }

    //检查当前账单情况
    private void OnDormOnClickSheet(Dictionary<string, object> message)
    {
        // Recomputed from the bill context rather than taken from the cached flag.
        needNotifyUnPaidBill = SingletonEntity<DormBillContext>.Instance.CheckAnyBillNotPaid();
        if (needNotifyUnPaidBill)
        {
            SingletonMono<EventManager>.Instance.TriggerEvent("OnNotify", new Dictionary<string, object>
            {
                { "NotificationText", GameLocalizationManager.GetTranslation("DormText", "UI_Dorm_Notification_02") }
            });
            // Cleared once the unpaid notice has been shown; the next sheet click recomputes it
            // anyway.
            needNotifyUnPaidBill = false;
        }
        else
        {
            SingletonMono<EventManager>.Instance.TriggerEvent("OnNotify", new Dictionary<string, object>
            {
                { "NotificationText", GameLocalizationManager.GetTranslation("DormText", "UI_Dorm_Notification_03")}
            });
        }
        
        //睡觉结算的确认框
        SingletonMono<EventManager>.Instance.StartListening("OnConfirmClicked", OnSleepConfirmClicked);
        // Both listeners stay registered until either sleep handler runs, and each of those
        // handlers removes both, so one answer consumes the pair.
        SingletonMono<EventManager>.Instance.StartListening("OnCancelClicked", OnSleepCancelClicked);


    }

    void OnSleepConfirmClicked(Dictionary<string, object> message)
    {
        // Detaching before EndDay keeps a later, unrelated confirm dialog from ending another day.
        SingletonMono<EventManager>.Instance.StopListening("OnConfirmClicked", OnSleepConfirmClicked);
        SingletonMono<EventManager>.Instance.StopListening("OnCancelClicked", OnSleepCancelClicked);
        //确认结算
        SingletonEntity<DormContext>.Instance.EndDay();
    }
    void OnSleepCancelClicked(Dictionary<string, object> message)
    {
        // Cancel only detaches the listeners; the day is not ended, and a new sheet click
        // registers them again.
        SingletonMono<EventManager>.Instance.StopListening("OnConfirmClicked", OnSleepConfirmClicked);
        SingletonMono<EventManager>.Instance.StopListening("OnCancelClicked", OnSleepCancelClicked);
    }

    //画面切换
    private void OnDormChangeFromScreenToScene(Dictionary<string, object> message)
    {
        Debug.Log("OnDormChangeFromScreenToScene");
        dormSceneUI.SetActive(true);
        dormScreenUI.SetActive(false);
        dormState = DormState.DormScene;
    }
    private void OnDormOnClickWindow(Dictionary<string, object> message)
    {
        Debug.Log("OnDormOnClickWindow");

        // 关闭 dormSceneUI 子对象中的 WindowTexture
        var windowTexture = dormSceneUI.transform.Find("WindowTexture");
        if (windowTexture != null)
        {
            windowTexture.gameObject.SetActive(false);
        }
        else
        {
            Debug.LogWarning("windowtexture not found under dormSceneUI");
        }

        dormWindowUI.SetActive(true);
        dormSceneUI.SetActive(false);
        dormState = DormState.DormWindow;
    }
    private void OnDormChangeFromWindowToScene(Dictionary<string, object> message)
    {
        Debug.Log("OnDormChangeFromWindowToScene");
        // Going back to the scene only toggles the two roots; the WindowTexture child hidden on
        // entry is not touched here.
        dormSceneUI.SetActive(true);
        dormWindowUI.SetActive(false);
        dormState = DormState.DormScene;
    }
    private void OnDormOnClickScreen(Dictionary<string, object> message)
    {
        Debug.Log("OnDormOnClickScreen");

        // 关闭 dormSceneUI 子对象中的 ScreenTexture
        var screenTexture = dormSceneUI.transform.Find("ScreenTexture");
        if (screenTexture != null)
        {
            screenTexture.gameObject.SetActive(false);
        }
        else
        {
            Debug.LogWarning("screentexture not found under dormSceneUI");
        }

        dormScreenUI.SetActive(true);
        dormSceneUI.SetActive(false);
        dormState = DormState.DormScreen;
    }

    /// <summary>
    /// 自动延期所有未支付的账单
    /// </summary>
    public void AutoDelayAllUnpaidBills()
    {
        //先赚后亏只有五天，五天后需要检查结局了，不能自动延期账单了
    }

    public void CheckEnding()
    {
        //正常结算不需要触发结局，后续游戏机制需主动尝试结局打开面试
    }

}
