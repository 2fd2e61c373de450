/*
 * Runs the main dorm room screen, where clicks on on-screen trigger areas open the computer screen
 * panel, show the next-day dialog, or open the window panel. While the panel is entered it follows
 * the electricity state, showing a blackout overlay whenever power is off. Entering reads the
 * saved state once and subscribes to change events, and exiting unsubscribes. The pause key
 * toggles a pause overlay unless a tutorial is running. Two static helpers let other dorm
 * components post notifications, but only while this panel is topmost.
 */
using System;
using DG.Tweening;
using ResumePlease.DormSystem.UI.Assistant;
using ResumePlease.Interview.Tutorials;
using UnityEngine;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen4unity;
using GardeRen4unity.Localization;
using GardeRen.UI;

namespace ResumePlease.DormSystem.UI
{
    
    public class DormPanelUI : GameUIPanelBhv
    {
        [Header("教程")]
        public TutorialMaskUIComponent tutorialMaskUIComponent;
        public TutorialWindowUIComponent tutorialWindowUIComponent;
        public BaseTutorial dormTutorial1;
        [Header("交互区域")] 
        [SerializeField] public DormTriggerRangeUI screenObject;
        [SerializeField] public DormTriggerRangeUI sheetObject;
        [SerializeField] public DormTriggerRangeUI windowObject;
        [SerializeField] public DormTriggerRangeUI doorObject;
        [Header("电力显示")]      

        [SerializeField] private GameObject blackoutScreen;
        public DormNotificationUI notificationUI;
        
        //暂停界面
        public GameObject pauseUI;
        
        [Header("助手")]
        public DormAssistantUI assistantUI;
        public DormAssistantDialogUIComponent dialogComponent;
        /// <summary>
        /// The getter always reports Dorm; the setter writes _panelType, which this getter never
        /// reads.
        /// </summary>
        public override UIPanelEnum PanelType
        {
            get { return UIPanelEnum.Dorm; }
            set { _panelType = value; }
        }

        protected override void Awake()
        {

            base.Awake();
            screenObject.onClick += () =>
            {
                SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.DormScreen);
            };
            sheetObject.onClick += () =>
            {
                // Shows the dialog taken from DormContext's config, passing true as the second
                // argument.
                dialogComponent.Show(SingletonEntity<DormContext>.Instance.Config.nextDayDialog,true);
            };

            windowObject.onClick += () =>
            {
                // 打开窗口 UI
                SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.DormWindows);
            };
        }

        public override void OnEnter(params object[] list)
        {
            base.OnEnter(list);
            // Paired with the UnSubscribe in OnExit; the null-conditional skips both when no
            // DormContext instance exists.
            SingletonEntity<DormContext>.Instance?.Subscribe<Event_Dorm_ElectricityChange>(OnElectricityChanged);
            // The change event fires only on later changes, so the overlay is set from the saved
            // value on entry.
            bool currentElectricity = DormContext.SaveData.electricity;
            blackoutScreen.SetActive(!currentElectricity);
        }

        public override void OnExit()
        {
            base.OnExit();
            SingletonEntity<DormContext>.Instance?.UnSubscribe<Event_Dorm_ElectricityChange>(OnElectricityChanged);
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            if (SingletonGlobalBehaviour<GameInputController>.Instance.PlayerInput.UI.Pause.WasPressedThisFrame())
            {
                // Pause input is ignored while a tutorial runs, so the overlay cannot cover
                // tutorial steps.
                if (SingletonEntity<DormContext>.Instance.tutorial.InTutorialing)
                {
                    return;
                }
                //切换暂停界面
                pauseUI.SetActive(!pauseUI.activeSelf);
            }
        }
        /// <summary>
        /// Converts the screen point into the target's local rect space, where a null camera fits a
        /// screen-space overlay canvas, then tests containment. It returns false for a null object
        /// or one without a RectTransform.
        /// </summary>
        private bool IsMouseOverObject(GameObject targetObject, Vector2 mousePosition)
        {
            if (targetObject == null) return false;

            RectTransform rectTransform = targetObject.GetComponent<RectTransform>();
            if (rectTransform == null) return false;

            Vector2 localMousePosition;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, mousePosition, null, out localMousePosition);

            // 使用矩形的 Rect 属性来检查鼠标是否在其范围内
            return rectTransform.rect.Contains(localMousePosition);
        }
        private void OnElectricityChanged(Event_Dorm_ElectricityChange evt)
        {
            // Logs and stops rather than throwing when the overlay reference is unassigned.
            if (blackoutScreen == null)
            {
                Debug.LogError("Blackout screen GameObject is not assigned");
                return;
            }

            bool currentElectricity = evt.electricity;
            
            blackoutScreen.SetActive(!currentElectricity);
            Debug.Log($"Electricity state changed: {(currentElectricity ? "Power ON" : "Power OFF")}");
        }

        /// <summary>
        /// Finds the topmost panel through GameUIManager and forwards to its notification UI. It
        /// throws if that panel is not the Dorm panel, so callers must only use it while the dorm
        /// room is in front.
        /// </summary>
        public static void ShowNotificationUI(string message, Action onConfirm = null, Action onCancel = null)
        {
            var panel = SingletonEntity<GameUIManager>.Instance.GetTopmostPanel(); 
            if (panel.PanelType == UIPanelEnum.Dorm)
            {
                (panel as DormPanelUI).notificationUI.ShowNotification(message,onConfirm,onCancel);
                return;
            }
            
            throw new Exception($"DormPanelUI is not the topmost panel");
        }
        
        /// <summary>
        /// Same topmost-panel check, but it shows the decoration-style notification with no confirm
        /// or cancel callbacks.
        /// </summary>
        public static void ShowNotificationUI(string message)
        {
            var panel = SingletonEntity<GameUIManager>.Instance.GetTopmostPanel(); 
            if (panel.PanelType == UIPanelEnum.Dorm)
            {
                (panel as DormPanelUI).notificationUI.ShowDecorationNotification(message);
                return;
            }
            
            throw new Exception($"DormPanelUI is not the topmost panel");
        }
    }
}
