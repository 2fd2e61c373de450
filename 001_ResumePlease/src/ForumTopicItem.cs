/*
 * Represents one topic row in the forum list. It shows the localized title and shows a marker
 * while the topic has no read record for the current day. Clicks are reported back through a
 * callback supplied by the code that builds the list. Setup must run before the button is clicked,
 * since OnClickItem reads forumItemConfig. A click records the topic in forumItemsDailyList for
 * today, then invokes the callback with the stored index and config.
 */
using Basic;
using ResumePlease;
using ResumePlease.Utils;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using Random = UnityEngine.Random;

public class ForumTopicItem : MonoBehaviour
{
    [SerializeField] private TMP_Text titleTextUI;
    [SerializeField] private GameObject informGameObject;
    [SerializeField] private Button button;

    private Action<int,ForumItemConfig> onClickCallBack;
    private List<String> tags = new List<string>();
    private ForumItemConfig forumItemConfig;//初始化时传入的信息
    private int index;
    void Awake()
    {
        // Registered in Awake, so the listener exists before any Setup call and is added once per
        // instance.
        button.onClick.AddListener(OnClickItem);
    }
    void Start()
    {
        
    }

    void Update()
    {
        
    }
    /// <summary>
    /// 初始化论坛话题条目
    /// </summary>
    /// <param name="indexInput"></param>
    public void ForumTopicItemSetup(int indexInput,ForumItemConfig forumItemConfigInput,Action<int,ForumItemConfig> callBack)
    {
        this.index = indexInput;
        this.forumItemConfig = forumItemConfigInput;
        this.titleTextUI.SetLocalizationLabel(forumItemConfig.title);
        tags.Clear();
        this.onClickCallBack = callBack;
        // The marker is hidden when forumItemsDailyList has a record for this id and currentDay,
        // and shown otherwise.
        if(SingletonEntity<GameSaveManager>.Instance.GameData.forumItemsDailyList.HasRecord(forumItemConfig.id,
               SingletonEntity<GameSaveManager>.Instance.GameData.currentDay))
        {
            informGameObject.SetActive(false);
        }
        else
        {
            informGameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 论坛话题点击处理
    /// </summary>
    public void OnClickItem()
    {
        // The HasRecord check keeps AddRecord from running twice for the same id and day.
        if (!SingletonEntity<GameSaveManager>.Instance.GameData.forumItemsDailyList.HasRecord(forumItemConfig.id,
                SingletonEntity<GameSaveManager>.Instance.GameData.currentDay))
        {
            //只在今天首次点开时插入记录
            SingletonEntity<GameSaveManager>.Instance.GameData.forumItemsDailyList.AddRecord(forumItemConfig.id,
                SingletonEntity<GameSaveManager>.Instance.GameData.currentDay);
        }
        var message = new Dictionary<string, object>();
        message["ForumItemConfig"] = forumItemConfig;
        // The ?. skips the call when Setup was given a null callback.
        onClickCallBack?.Invoke(index, forumItemConfig);
    }
}
