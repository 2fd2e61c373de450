/*
 * Holds the window panel plus several dorm item behaviours built on a shared item component's
 * clickCallBack. The window panel resets the outside view's horizontal offset and pops itself.
 * DormCommodityUI waits until DormContext exists and is initialised, then shows itself only while
 * its configured commodity is on show, refreshing on every got-item event. Helper components
 * attached next to it react to clicks by showing a dialog or notification, opening a calendar, or
 * cycling the dorm BGM through the unlocked tracks saved in GameData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GardeRen4unity;
using ResumePlease.DormSystem.Config.So;
using TMPro;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using UnityEngine.UI;
using UnityEngine;
using GardeRen.UI;
using ResumePlease.Interview.Tutorials;
using ResumePlease.Interview;
using ResumePlease.UI.Save;
using UnityEngine.Timeline;
using UnityEngine.Video;
using Random = System.Random;

namespace ResumePlease.DormSystem.UI
{
    /// <summary>
    /// 窗户界面（UIPanelEnum.DormWindows）：点击窗户回到宿舍，窗外景物的x复位（同旧版DormWindowUIController）
    /// </summary>
    public class DormWindowsPanelUI : GameUIPanelBhv
    {
        [SerializeField] private RectTransform movingObject;
        [SerializeField] private Button windowButton;

        public override UIPanelEnum PanelType
        {
            get { return UIPanelEnum.DormWindows; }
            set { _panelType = value; }
        }

        protected override void Awake()
        {
            base.Awake();
            windowButton.onClick.AddListener(() =>
            {
                // Only x is reset to 0; y is kept, then the panel is popped.
                movingObject.anchoredPosition = new Vector2(0, movingObject.anchoredPosition.y);
                SingletonEntity<GameUIManager>.Instance.PopPanel();
            });
        }
    }

    /// <summary>
    /// Cycles the dorm BGM on click and stays visible only while more than one track is unlocked.
    /// </summary>
    public class DormCommdityMp3ItemUI : GameUIComponentBhv
    {
        private DormCommdityItemUI commodityUI;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // 进入宿舍后再订阅获得道具事件，刷新当前按钮的显示状态
            SingletonEntity<GameManager>.Instance.Subscribe<Event_DormIn>(DormIn);
            // 点击播放下一首 BGM 进行切换
            commodityUI = GetComponent<DormCommdityItemUI>();
            commodityUI.clickCallBack += ClickCallBack;
        }

        private void DormIn(Event_DormIn dormInEvent)
        {
            // Unsubscribes at once, so this runs on the first dorm entry only; the got-item lambda
            // it adds stays subscribed.
            SingletonEntity<GameManager>.Instance.UnSubscribe<Event_DormIn>(DormIn);
            SingletonEntity<DormCommodityContext>.Instance.Subscribe<Event_DormGotItem>(_ => UpdateShowOn());
            UpdateShowOn();
        }

        public override void OnCmpDestroy()
        {
            base.OnCmpDestroy();
            commodityUI.clickCallBack -= ClickCallBack;
        }

        private void UpdateShowOn()
        {
            // 需要至少两首 BGM 时才显示该功能
            var ownBgmList = GetUnlockedBGMTagList();
            // With only the default Dormitory track unlocked, the count is 1 and the button is
            // hidden.
            if (ownBgmList.Count <= 1)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }
        }

        protected virtual void ClickCallBack()
        {
            var currentBgmId = BGMTagEnum.Dormitory;
            var gameData = SingletonEntity<GameSaveManager>.Instance.GameData;
            int savedBgmId = gameData.dormStateSaveData.bgmId;
            // A saved id of -1 means no choice has been stored yet, so the default Dormitory track
            // is treated as current.
            if (savedBgmId != -1)
            {
                currentBgmId = (BGMTagEnum)savedBgmId;
            }

            var ownBgmList = GetUnlockedBGMTagList();
            // Advances to the next track and wraps around. With the list [Dormitory, A, B] and A
            // current, index 1 becomes 2 (B); from B, (2+1)%3 = 0 gives Dormitory. A current track
            // missing from the list gives FindIndex -1, so index 0.
            int targetIndex = (ownBgmList.FindIndex(item => item == currentBgmId) + 1) % ownBgmList.Count;
            var targetBgmTag = ownBgmList[targetIndex];

            // The choice is written to save data first, and RefreshBGM is called after it.
            gameData.dormStateSaveData.bgmId = (int)targetBgmTag;
            SingletonEntity<DormContext>.Instance.RefreshBGM();
        }

        private List<BGMTagEnum> GetUnlockedBGMTagList()
    {
        // The set collapses duplicate ids from the save, and Dormitory is always present, so the
        // list is never empty.
        HashSet<BGMTagEnum> bgmTagHashSet = new HashSet<BGMTagEnum>();
        var gameData = SingletonEntity<GameSaveManager>.Instance.GameData;

        // 1. 初始寝室音乐是必备的
        bgmTagHashSet.Add(BGMTagEnum.Dormitory);

        // 2. 遍历存档中已解锁的宿舍音乐 ID
        foreach (int bgmId in gameData.unlockDormBGMs)
        {
            // 3. 判断该 ID 是否真实存在于枚举中，防止异常存档数据导致崩溃
            if (Enum.IsDefined(typeof(BGMTagEnum), bgmId))
            {
                bgmTagHashSet.Add((BGMTagEnum)bgmId);
            }
        }

        // 4. 转换为 List<BGMTagEnum> 返回
        return bgmTagHashSet.ToList();
    }
    }

    /// <summary>
    /// Default click behaviour for a commodity: it describes the item by dialog or by notification.
    /// </summary>
    [RequireComponent(typeof(DormCommodityUI))]
    public class DormCommdityDefaultItemUI : GameUIComponentBhv
    {
        private DormCommodityUI commodityUI;

        protected override void Awake()
        {
            commodityUI = GetComponent<DormCommodityUI>();
            commodityUI.clickCallBack += ClickCallBack;
        }

        protected override void OnDestroy()
        {
            commodityUI.clickCallBack -= ClickCallBack;
        }

        protected virtual void ClickCallBack()
        {
            // The config flag picks the channel. The dialog is shown only when the topmost panel
            // is a DormPanelUI (through as and ?.), while the notification path throws if the Dorm
            // panel is not topmost.
            if (commodityUI.config.config.useDialogDesc)
            {
                (SingletonEntity<GameUIManager>.Instance.GetTopmostPanel() as DormPanelUI)?.dialogComponent
                    .Show(commodityUI.config.config.dialog);
            }
            else
            {
                DormPanelUI.ShowNotificationUI(commodityUI.config.config.dormDesc.Value);
            }
            
        }
    }
    
    [RequireComponent(typeof(DormCommodityUI))]
    public class DormCommdityCalendarItemUI : GameUIComponentBhv
    {
        
        /// <summary>
        /// Calendar object switched on by a click; this component never switches it off.
        /// </summary>
        public CalendarUIComponent calendarUIComponent;
        private DormCommodityUI commodityUI;

        protected override void Awake()
        {
            commodityUI = GetComponent<DormCommodityUI>();
            commodityUI.clickCallBack += ClickCallBack;
        }

        protected override void OnDestroy()
        {
            commodityUI.clickCallBack -= ClickCallBack;
        }

        private void ClickCallBack()
        {
            calendarUIComponent.gameObject.SetActive(true);
        }
    }
    
    
    /// <summary>
    /// Item UI holding a CommoditySo whose visibility follows DormCommodityContext.
    /// </summary>
    public class DormCommodityUI : DormCommdityItemUI
    {
        public CommoditySo config;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
        }

        public override void OnCmpDestroy()
        {
            base.OnCmpDestroy();
        }

        public override void OnCmpEnable()
        {
            base.OnCmpEnable();
        }
        
        /// <summary>
        /// Visibility cannot be decided until DormContext is ready, so each enable starts the
        /// waiting coroutine.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            StartCoroutine(WaitForInstance());
        }
        
        private IEnumerator WaitForInstance()
        {
            // Yields one frame at a time until DormContext both exists and has set its init flag.
            while (!SingletonEntity<DormContext>.HasInstance() || !SingletonEntity<DormContext>.Instance.init)
            {
                yield return null; // 等待下一帧
            }

            SingletonEntity<DormCommodityContext>.Instance.Subscribe<Event_DormGotItem>(OnBuyItem);
            UpdateShowOn();
        }
     
        private void OnBuyItem(Event_DormGotItem item)
        {
            UpdateShowOn();
        }

        /// <summary>
        /// Hidden with no config assigned or when the context says the commodity id is not on show;
        /// otherwise shown.
        /// </summary>
        private void UpdateShowOn()
        {
            if (config == null)
            {
                gameObject.SetActive(false);
                return;
            }
            if (!SingletonEntity<DormCommodityContext>.Instance.CommodityOnShow(config.config.id))
            {
                gameObject.SetActive(false);
                return;
            }
            gameObject.SetActive(true);
        }
    }
}
