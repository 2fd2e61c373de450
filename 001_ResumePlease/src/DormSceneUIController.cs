/*
 * Turns left clicks on the dorm room's screen, sheet and window areas into EventManager events. It
 * also shows a blackout overlay while the dorm has no power and reports clicked decorations as
 * notification text. Clicks are polled in Update and hit-tested against each area's RectTransform.
 * They are ignored while screenScene is active or any listed blocking object is active. Power
 * state is read from DormContext.SaveData in Start, then kept current through the
 * Event_Dorm_ElectricityChange subscription, which OnDestroy removes if the DormContext still
 * exists.
 */
using System;
using System.Collections.Generic;
using Basic;
using ResumePlease;
using ResumePlease.DormSystem;
using Sirenix.OdinInspector;
using UnityEngine;
using GardeRen.Core.Singletons;
using Random = UnityEngine.Random;

public class DormSceneUIController : SerializedMonoBehaviour
{
    [SerializeField] private GameObject decorationParent;
    [Header("交互区域")]
    [SerializeField] private GameObject screenObject;
    [SerializeField] private GameObject sheetObject;
    [SerializeField] private GameObject windowObject;
    [SerializeField] private GameObject doorObject;
    [Header("点击前提条件")]
    [SerializeField] private GameObject screenScene;
    /// <summary>
    /// Any active entry here disables every click area at once, wherever the pointer is; null
    /// entries are skipped.
    /// </summary>
    [SerializeField] private List<GameObject> blockingObjects;
    [Header("电力显示")]
    [SerializeField] private GameObject blackoutScreen;
    void Awake()
    {
    }
    void OnDestroy()
    {
        // 确保在销毁时取消事件订阅，防止内存泄漏
        if (SingletonEntity<DormContext>.HasInstance())
        {
            // HasInstance is checked first so teardown does not fetch a DormContext that no longer
            // exists.
            SingletonEntity<DormContext>.Instance?.UnSubscribe<Event_Dorm_ElectricityChange>(OnElectricityChanged);
        }
    }

    void Start()
    {
        Debug.Log("Starting RefreshDormDecoration");
        SingletonEntity<DormContext>.Instance?.Subscribe<Event_Dorm_ElectricityChange>(OnElectricityChanged);
        
        bool isPowerOn = DormContext.SaveData.electricity;
        // Start sets the overlay from saved state because the event only reports later changes.
        // Power on hides the overlay.
        blackoutScreen.SetActive(!isPowerOn);
        
        Debug.Log($"Electricity state: {(isPowerOn ? "Power ON" : "Power OFF")}");
    }

    void Update()
    {
        if(screenScene != null && screenScene.activeSelf) return;
        if (InputCompat.LeftClickDown())
        {
            Vector2 mousePosition = InputCompat.PointerPos();
            // The else-if chain raises at most one event per click. Where areas overlap, screen is
            // checked before sheet and sheet before window.
            if (IsMouseOverObject(screenObject, mousePosition))
            {
                OnClickScreen();
            }
            else if (IsMouseOverObject(sheetObject, mousePosition))
            {
                OnClickSheet();
            }
            else if (IsMouseOverObject(windowObject, mousePosition))
            {
                OnClickWindow();
            }
        }
    }

    /// <summary>
    /// Returns false if any blocking object is active, the target is null, or it lacks a
    /// RectTransform. Otherwise it maps the screen point into the rect's local space with a null
    /// camera and tests containment.
    /// </summary>
    bool IsMouseOverObject(GameObject targetObject, Vector2 mousePosition)
    {
        foreach (var obj in blockingObjects)
        {
            if (obj != null && obj.activeSelf)
            {
                return false; // 如果 BlockingObject 遮挡了鼠标点击区域，则不触发事件
            }
        }
        if (targetObject == null) return false;

        RectTransform rect = targetObject.GetComponent<RectTransform>();
        if (rect == null) return false;

        Vector2 localMousePosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, mousePosition, null, out localMousePosition);
        return rect.rect.Contains(localMousePosition);
    }

    public void OnClickScreen()
    {
        SingletonMono<EventManager>.Instance.TriggerEvent("DormOnClickScreen", null);
        Debug.Log($"DormOnClickScreen");
    }
    public void OnClickSheet()
    {
        SingletonMono<EventManager>.Instance.TriggerEvent("DormOnClickSheet", null);
        Debug.Log($"DormOnClickSheet");
    }

    public void OnClickWindow()
    {
        SingletonMono<EventManager>.Instance.TriggerEvent("DormOnClickWindow", null);
        Debug.Log($"DormOnClickWindow");
    }

    public void OnClickDoor()
    {
        SingletonMono<EventManager>.Instance.TriggerEvent("DormOnClickDoor", null);
        Debug.Log($"DormOnClickDoor");
    }

    public void PointerClickDecoration(string decorationId)
    {
        // Looks up the decoration by id and sends its localized description under
        // "DecorationNotificationText". DormNotificationUIController reads that key before opening
        // its decoration panel.
        String description = SingletonEntity<GameConfigManager>.Instance.decorationList.Find(d => d.id == decorationId).description.Value;
        SingletonMono<EventManager>.Instance.TriggerEvent("OnDecorationNotify",new Dictionary<string, object>()
        {
            {"DecorationNotificationText",description},
        });
    }

    /// <summary>
    /// 处理电力状态变化的事件回调
    /// </summary>
    /// <param name="evt">包含电力状态变化的事件对象（electricity == true表示通电，false表示断电）</param>
    private void OnElectricityChanged(Event_Dorm_ElectricityChange evt)
    {
        // Without an overlay, the change is only logged as an error.
        if (blackoutScreen == null)
        {
            Debug.LogError("Blackout screen GameObject is not assigned");
            return;
        }
        
        // 直接根据electricity值设置GameObject状态
        bool isPowerOn = evt.electricity;
        blackoutScreen.SetActive(!isPowerOn);
        
        Debug.Log($"Electricity state changed: {(isPowerOn ? "Power ON" : "Power OFF")}");
    }

    
}
