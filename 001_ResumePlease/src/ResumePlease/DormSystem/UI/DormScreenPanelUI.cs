/*
 * Runs the in-room computer screen: a home view with buttons that fade in the bill, store, mail,
 * forum and save sub-panels, and a back path that returns to the home view. Back and Escape share
 * HideSubWindow, which first closes an open forum detail page, then runs any callback a sub-panel
 * registered in onBackButtonClick, and otherwise hides every sub-panel and shows the home view. On
 * enable it refreshes the top bar (BI, money and date) and subscribes to BI, money, payment and
 * prefab-open events, which OnExit removes. Escape on the home view pops the whole panel through
 * GameUIManager.
 */
using System;
using System.Collections.Generic;
using Basic;
using DG.Tweening;
using GardeRen4unity;
using ResumePlease.DormSystem.UI.Forum;
using ResumePlease.DormSystem.UI.Mail;
using ResumePlease.DormSystem.UI.Payment;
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
using GardeRen4unity.Localization;
using ResumePlease.DormSystem.UI.Store;
using ResumePlease.Interview.Helpers;

namespace ResumePlease.DormSystem.UI
{

    public class DormScreenPanelUI : GameUIPanelBhv
    {
        [Header("Tutorial")]
        public TutorialMaskUIComponent mask;
        public TutorialWindowUIComponent tutorial2;
        public TutorialWindowUIComponent tutorial3;
        public TutorialWindowUIComponent tutorial4;
        public TutorialWindowUIComponent tutorial5;
        public TutorialWindowUIComponent tutorial6;
        public TutorialWindowUIComponent tutorial7;
        public TutorialWindowUIComponent tutorial8;
        public TutorialWindowUIComponent tutorial9;
        public TutorialWindowUIComponent tutorial10;
        public TutorialWindowUIComponent tutorial11;
        public TutorialWindowUIComponent tutorial12;
        public TutorialWindowUIComponent tutorial13;
        public TutorialWindowUIComponent tutorial17;

        /// <summary>
        /// Hidden through day 3 and shown from day 4 on, as decided in RefreshTopUI.
        /// </summary>
        [SerializeField] private GameObject BIGroup;
        /// <summary>
        /// Scrollers are given target values rather than fixed text.
        /// </summary>
        [SerializeField] private NumberScroller moneyTextScroller;
        [SerializeField] private NumberScroller BITextScroller;
        [SerializeField] private TextMeshProUGUI dateTimeText;

        public TextMeshProUGUI texttop;
        public Button backButton;
        public Button quitButton;
        public GameObject dormSceneImage;
        public GameObject mainScenePanel;
        
        public ResumePlease.DormSystem.UI.Store.StorePanelUI storePanelUI;
        public PaymentPanelUI paymentPanelUI;
        public MailUIPanel mailUIPanel;
        public ForumPanelUI forumTopicUIPanel;
        public DormSavePanel savePanel;
        public ForumDetailPanelUI forumDetailPanel;
        
        /// <summary>
        /// Optional override for the back action, which sub-panels can set. HideSubWindow runs it
        /// instead of the default return to home and does not clear it; it is cleared only when the
        /// forum detail page is closed.
        /// </summary>
        public Action onBackButtonClick;
        
        /// <summary>
        /// One inspector entry binding a home-button type to its title label and button.
        /// </summary>
        [Serializable]
        public class DormHomeBtnList
        {
            public DormHomeBtnType btnType;
            public LocalizationLabel1 title;
            public DormHomeBtnUI btn;
        }

        [SerializeField]
        public List<DormHomeBtnList> dormHomeBtnList = new List<DormHomeBtnList>();

        public override UIPanelEnum PanelType
        {
            get { return UIPanelEnum.DormScreen; }
            set { _panelType = value; }
        }

        protected override void Awake()
        {
            base.Awake();
            // The quit button and a click on the room image both clear the header text and pop
            // this panel.
            quitButton.onClick.AddListener(() =>
            {
                texttop.text = "";
                SingletonEntity<GameUIManager>.Instance.PopPanel();
            });
            dormSceneImage.GetComponent<Button>().onClick.AddListener(() =>
            {
                texttop.text = "";
                
                SingletonEntity<GameUIManager>.Instance.PopPanel();
            });
            // 返回主屏幕
            backButton.onClick.AddListener(HideSubWindow);
            // Each entry is wired by its type; types with no case get no handler, and two entries
            // of the same type each get the same action.
            foreach (var entry in dormHomeBtnList)
            {
                switch (entry.btnType)
                {
                    case DormHomeBtnType.Bill:
                        // Every case follows the same pattern: fade in the sub-panel, fade out the
                        // home view, and show the back button so HideSubWindow can return.
                        entry.btn.Handle(entry.btnType, entry.title, () =>
                        {
                            DormFadeUI.Show(paymentPanelUI.gameObject, this);
                            DormFadeUI.Hide(mainScenePanel, this);
                            backButton.gameObject.SetActive(true);
                        });
                        break;
                    case DormHomeBtnType.Shop:
                        entry.btn.Handle(entry.btnType, entry.title, () =>
                        {
                            DormFadeUI.Show(storePanelUI.gameObject, this);
                            DormFadeUI.Hide(mainScenePanel, this);
                            backButton.gameObject.SetActive(true);
                        });
                        break;
                    case DormHomeBtnType.Mail:
                        entry.btn.Handle(entry.btnType, entry.title, () =>
                        {
                            DormFadeUI.Show(mailUIPanel.gameObject, this);
                            DormFadeUI.Hide(mainScenePanel, this);
                            backButton.gameObject.SetActive(true);
                        });
                        break;
                    case DormHomeBtnType.Forum:
                        entry.btn.Handle(entry.btnType, entry.title, () =>
                        {
                            DormFadeUI.Show(forumTopicUIPanel.gameObject, this);
                            DormFadeUI.Hide(mainScenePanel, this);
                            backButton.gameObject.SetActive(true);
                        });
                        break;
                    case DormHomeBtnType.Save:
                        entry.btn.Handle(entry.btnType, entry.title, () =>
                        {
                            DormFadeUI.Show(savePanel.gameObject, this);
                            DormFadeUI.Hide(mainScenePanel, this);
                            backButton.gameObject.SetActive(true);
                            // The save panel's OnStart runs after the fade-in call.
                            savePanel.OnStart();
                        });
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Polls the pause key every frame; during a tutorial it does nothing.
        /// </summary>
        private void Update()
                {
                    // 检测暂停输入，关闭子窗口
                    if (SingletonGlobalBehaviour<GameInputController>.Instance.PlayerInput.UI.Pause.WasPressedThisFrame())
                    {
                        if (SingletonEntity<DormContext>.Instance.tutorial.InTutorialing)
                        {
                            return;
                        }
                        HandleEscapeKey();
                    }
                }
        
                /// <summary>
                /// Escape on the home view leaves the screen panel; inside a sub-panel it goes back
                /// one level.
                /// </summary>
                private void HandleEscapeKey()
                {
                    // 如果主场景面板当前是可见的，说明处于 Dorm 主画面，按 ESC 直接返回上一界面
                    if (mainScenePanel.activeSelf)
                    {
                        texttop.text = "";
                        SingletonEntity<GameUIManager>.Instance.PopPanel();
                        return;       
                    }
                    
                    // 如果当前不是主场景（比如正处于某个子界面窗口里），处理子窗口的淡入淡出并显示主场景
                    HideSubWindow();
                }
        
                /// <summary>
                /// Checks in priority order. For example, with the forum detail open, one Back
                /// hides only the detail page and clears the callback; a second Back, with no
                /// callback left, hides all sub-panels and shows home.
                /// </summary>
                private void HideSubWindow()
                {
                    // 添加判空，防止 forumDetailPanel 未挂载导致报错
                    if (forumDetailPanel != null && forumDetailPanel.gameObject.activeSelf)
                    {
                        // 如果论坛详情页开着，关闭它
                        DormFadeUI.Hide(forumDetailPanel.gameObject, this);
                        // Stays visible because the forum topic list is still open under the
                        // detail page.
                        backButton.gameObject.SetActive(true);
                        onBackButtonClick = null; // 隐藏详情页后，清空之前保存的回调
                        return;
                    }
                    
                    // 如果存在回调函数，优先执行自定义返回逻辑
                    if (onBackButtonClick != null)
                    {
                        // Returns without touching the home view; the callback is in charge of any
                        // further navigation.
                        onBackButtonClick.Invoke();
                        return;
                    }
                    
                    // 默认逻辑：没有自定义回调时，执行默认的返回主界面逻辑
                    // 1. 隐藏所有的子功能界面
                    DormFadeUI.Hide(paymentPanelUI.gameObject, this);
                    DormFadeUI.Hide(storePanelUI.gameObject, this);
                    DormFadeUI.Hide(mailUIPanel.gameObject, this);
                    DormFadeUI.Hide(forumTopicUIPanel.gameObject, this);
                    DormFadeUI.Hide(savePanel.gameObject, this);
        
                    // 2. 关闭返回按钮
                    backButton.gameObject.SetActive(false);
                    
                    // 3. 显示主画面
                    DormFadeUI.Show(mainScenePanel, this);
                    texttop.text = "";
                }
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
        
        /// <summary>
        /// Each enable starts from the home view with fresh top-bar values, then subscribes to the
        /// events that OnExit removes.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            RefreshTopUI();
            HideSubWindow();
            SingletonEntity<DormContext>.Instance.Subscribe<Event_Dorm_BIChange>(RefreshBIUI);
            SingletonEntity<DormContext>.Instance.Subscribe<Event_Dorm_MoneyChange>(RefreshMoney);
            SingletonMono<EventManager>.Instance.StartListening("OnPaySuccess", RefreshScreenUI);
            // 监听打开 UI 预制体的请求
            SingletonEntity<GameUIManager>.Instance.Subscribe<UIEvent_OpenUIPrefab>(OnOpenUIPrefab);
        }

        /// <summary>
        /// DormContext and EventManager are accessed null-conditionally, so exit does not fail if
        /// they are already gone.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();
            SingletonEntity<DormContext>.Instance?.UnSubscribe<Event_Dorm_BIChange>(RefreshBIUI);
            SingletonEntity<DormContext>.Instance?.UnSubscribe<Event_Dorm_MoneyChange>(RefreshMoney);
            SingletonMono<EventManager>.Instance?.StopListening("OnPaySuccess", RefreshScreenUI);
            SingletonEntity<GameUIManager>.Instance.UnSubscribe<UIEvent_OpenUIPrefab>(OnOpenUIPrefab);
        }

        /// <summary>
        /// The prefab is spawned as a child of this panel, so it is destroyed along with it.
        /// </summary>
        private void OnOpenUIPrefab(UIEvent_OpenUIPrefab prefab)
        {
            Instantiate(prefab.prefab,transform);
        }

        /// <summary>
        /// Rereads BI, money and day from the singletons each time; for example, currentDay 3 hides
        /// the BI group and currentDay 4 shows it.
        /// </summary>
        private void RefreshTopUI()
        {
            if (SingletonEntity<GameSaveManager>.Instance.GameData.currentDay <= 3)
            {
                BIGroup.SetActive(false);
            }
            else
            {
                BIGroup.SetActive(true);
            }
            BITextScroller.SetTargetValue(SingletonEntity<DormContext>.Instance.BI);
            moneyTextScroller.SetTargetValue(SingletonEntity<DormContext>.Instance.money);

            dateTimeText.text = DateTimeHelper.GetDateString(SingletonEntity<GameSaveManager>.Instance.GameData.currentDay);
        }

        /// <summary>
        /// Both change handlers ignore their event payload and redraw the whole top bar.
        /// </summary>
        private void RefreshMoney(Event_Dorm_MoneyChange change)
        {
            RefreshTopUI();
        }

        private void RefreshBIUI(Event_Dorm_BIChange change)
        {
            RefreshTopUI();
        }

        /// <summary>
        /// Called on "OnPaySuccess"; it only writes a log line.
        /// </summary>
        public void RefreshScreenUI(Dictionary<string, object> messageInput)
        {
            Debug.Log("RefreshScreenUI");
        }
    }
}
