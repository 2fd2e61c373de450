/*
 * Drives the dorm screen's top bar and page state from the shared save data. Money and BI text are
 * read from GameSaveManager's GameData on Start and OnEnable, and the date only on Start. Money
 * and BI are refreshed again when EventManager raises "OnMoneyChange", "OnBIChange" or
 * "OnPaySuccess", or when DormContext publishes Event_Dorm_BIChange. The selected DormScreenState
 * decides what RefreshScreenUI broadcasts, and ChangeDormScreenState lets UI buttons switch it by
 * integer.
 */
using Basic;
using DG.Tweening;
using Newtonsoft.Json;
using ResumePlease;
using ResumePlease.DormSystem;
using ResumePlease.Interview.Helpers;
using ResumePlease.Utils;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using GardeRen.Core.Singletons;

public class DormScreenUIController : MonoBehaviour
{
    /// <summary>
    /// Set in the Inspector as the starting page. RefreshScreenUI switches on it and
    /// ChangeDormScreenState overwrites it.
    /// </summary>
    [SerializeField] private DormScreenState dormScreenState;

    [Header("商店物品顺序")] 
    [SerializeField] private List<ItemToPaySo> manualItemOrder = new();

    [Header("上边栏显示")] 
    [SerializeField] private TextMeshProUGUI moneyText;
    [SerializeField] private TextMeshProUGUI BITitle;
    [SerializeField] private TextMeshProUGUI BIText;
    [SerializeField] private TextMeshProUGUI dateTimeText;

    

    
    [SerializeField] private ForumButtonToggle forumButtonToggle;
    
    [FormerlySerializedAs("shopUIPanel")]
    [SerializeField] private GameObject homeUIPanel;
    
    [Header("论坛界面")]
    [SerializeField] private Transform forumTopicParent;
    [SerializeField] private GameObject forumTopicPrefabUI;
    [SerializeField] private GameObject forumTopicUIPanel;
    [SerializeField] private GameObject forumDetailUIPanel;
    
    

    


    void Awake()
    {
        SingletonMono<EventManager>.Instance.StartListening("OnPaySuccess", OnPaySuccess);
        SingletonMono<EventManager>.Instance.StartListening("OnMoneyChange", RefreshMoneyUI);
        SingletonMono<EventManager>.Instance.StartListening("OnBIChange", RefreshBIUI);
        // This is a second OnPaySuccess listener, so one purchase both redraws money and BI and
        // rebroadcasts the screen state.
        SingletonMono<EventManager>.Instance.StartListening("OnPaySuccess", RefreshScreenUI);
    }
    void OnDestroy()
    {
        // The ?. operators skip the removal if the EventManager instance is null at teardown.
        SingletonMono<EventManager>.Instance?.StopListening("OnPaySuccess", OnPaySuccess);
        SingletonMono<EventManager>.Instance?.StopListening("OnMoneyChange", RefreshMoneyUI);
        SingletonMono<EventManager>.Instance?.StopListening("OnBIChange", RefreshBIUI);
        SingletonMono<EventManager>.Instance?.StopListening("OnPaySuccess", RefreshScreenUI);
    }
    void Start()
    {
        RefreshMoneyUI(null);
        RefreshBIUI(null);
        RefreshDateTime(null);
        // Routes DormContext's Event_Dorm_BIChange to RefreshBIUI and ignores the event payload.
        SingletonEntity<DormContext>.Instance.Subscribe<Event_Dorm_BIChange>((_) =>
        {
            RefreshBIUI(null);
        });
    }

    void Update()
    {

    }
    public void OnClickBackButton()
    {
        SingletonMono<EventManager>.Instance.TriggerEvent("DormChangeFromScreenToScene", null);
    }
    private void RefreshMoneyUI(Dictionary<string, object> message)
    {
        var currentMoney = SingletonEntity<GameSaveManager>.Instance.GameData.money;
        moneyText.text = $"{currentMoney}";
    }

    private void OnPaySuccess(Dictionary<string, object> message)
    {
        RefreshMoneyUI(null);
        RefreshBIUI(null);
    }
    private void RefreshBIUI(Dictionary<string, object> message)
    {
        var currentDay = SingletonEntity<GameSaveManager>.Instance.GameData.currentDay;
        // BI title and text stay hidden while currentDay is 4 or less and show from 5 on. The
        // value is written either way, so it is already current when they appear.
        if(currentDay <= 4)
        {
            BITitle.gameObject.SetActive(false);
            BIText.gameObject.SetActive(false);
        }
        else
        {
            BITitle.gameObject.SetActive(true);
            BIText.gameObject.SetActive(true);
        }
        var currentBI = SingletonEntity<GameSaveManager>.Instance.GameData.BI;
        BIText.text = $"{currentBI}"; 
    }
    private void RefreshDateTime(Dictionary<string, object> message)
    {
        var currentDay = SingletonEntity<GameSaveManager>.Instance.GameData.currentDay;
        dateTimeText.text = $"{DateTimeHelper.GetDateString(currentDay)}";
    }
    public void OnEnable()
    {
        // Unity runs OnEnable before Start on first activation and again on each reactivation.
        // Reopening the screen therefore redraws money, BI and page state from current save data.
        RefreshScreenUI(null);
        RefreshMoneyUI(null);
        RefreshBIUI(null);
    }

    


    public void ChangeDormScreenState(int dormScreenStateInput)
    {
        // The int is cast without a range check. A value outside DormScreenState reaches
        // RefreshScreenUI's default branch, which only logs an error.
        this.dormScreenState = (DormScreenState)dormScreenStateInput;
        RefreshScreenUI(null);
    }

    public void RefreshScreenUI(Dictionary<string, object> messageInput)
    {
        Debug.Log($"RefreshScreenUI");
        var itemCount = 0;
        Dictionary<string,object> message = new Dictionary<string, object>();
        // Bill and Shop each raise "OnDormScreenStateChange" with itemCount 0, while Mail and
        // Forum raise nothing.
        switch (this.dormScreenState)
        {
            case DormScreenState.Bill:
                message["itemCount"] = itemCount;
                SingletonMono<EventManager>.Instance.TriggerEvent("OnDormScreenStateChange",message);
                break;
            case DormScreenState.Shop:
                message["itemCount"] = itemCount;
                SingletonMono<EventManager>.Instance.TriggerEvent("OnDormScreenStateChange",message);
                break;
            case DormScreenState.Mail:
                break;
            case DormScreenState.Forum:
                break;
            default:
                Debug.LogError("The Dorm State is Wrong,Please Check Again");
                break;
        }
    }
    /// <summary>
    /// 手动指定顺序时使用
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    private int GetManualSortIndex(ItemToPayConfig item)
    {
        // 直接通过 id 寻找，非常稳定
        int index = manualItemOrder.FindIndex(so => so.config.id == item.id);
        // 如果没找到，可以返回 int.MaxValue 放到末尾
        return index < 0 ? int.MaxValue : index;
    }

}
