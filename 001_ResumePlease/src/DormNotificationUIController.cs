/*
 * Shows two popup panels driven by EventManager messages. "OnNotify" fills and opens the general
 * notification, and "OnDecorationNotify" fills and opens the decoration one. Both listeners are
 * registered in Awake and removed in OnDestroy. Confirm and cancel each blink their highlight
 * image once and close the panel when that tween ends. They also broadcast "OnConfirmClicked" or
 * "OnCancelClicked" straight away for other listeners.
 */
using Basic;
using DG.Tweening;
using ResumePlease.Utils;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DormNotificationUIController : MonoBehaviour
{
    [SerializeField] private Image confirmButtonSelected;
    [SerializeField] private Image cancelButtonSelected;
    /// <summary>
    /// Seconds for the highlight blink. The panel closes only when that tween completes, so a
    /// larger value delays closing.
    /// </summary>
    [SerializeField] private float blinkDuration = 0.1f;
    [SerializeField] GameObject notificationPanel;
    [SerializeField] GameObject decorationNotificationPanel;
    [SerializeField] TextMeshProUGUI notificationUIText;
    [SerializeField] TextMeshProUGUI decorationNotificationUIText;
    private void Awake()
    {
        SingletonMono<EventManager>.Instance.StartListening("OnNotify",OnNotify);
        SingletonMono<EventManager>.Instance.StartListening("OnDecorationNotify", OnDecorationNotify);
    }
    void Start()
    {
    }

    void Update()
    {

    }
    public void OnConfirmClicked()
    {
        UIAnimationAPI.DoBlinkOnce(confirmButtonSelected, 0f, blinkDuration).OnComplete(() => CloseNotification());
        // The event is raised at once, before the blink ends and the panel hides.
        SingletonMono<EventManager>.Instance.TriggerEvent("OnConfirmClicked", null);
    }
    public void OnDecorationConfirmClicked()
    {
        CloseDecorationNotification();
    }
    public void OnCancelClicked()
    {
        UIAnimationAPI.DoBlinkOnce(cancelButtonSelected, 0f, blinkDuration).OnComplete(() => CloseNotification());
        SingletonMono<EventManager>.Instance.TriggerEvent("OnCancelClicked", null);
    }

    private void OnDecorationNotify(Dictionary<string,object> message)
    {
        // The payload must hold a string under "DecorationNotificationText", the key that
        // DormSceneUIController.PointerClickDecoration sends. A null message or a missing key
        // throws before the panel opens.
        String newDecorationNotificationText = (string)message["DecorationNotificationText"];
        UpdateDecorationNotificationText(newDecorationNotificationText);
        OpenDecorationNotification();
    }
    private void OnNotify(Dictionary<string, object> message)
    {
        // Same contract as the decoration handler, keyed "NotificationText".
        String newNotificationText = (string)message["NotificationText"];
        UpdateNotificationText(newNotificationText);
        OpenNotification();
    }
    private void CloseDecorationNotification()
    {
        decorationNotificationPanel.SetActive(false);
    }
    private void OpenDecorationNotification()
    {
        decorationNotificationPanel.SetActive(true);
    }
    private void CloseNotification()
    {
        notificationPanel.SetActive(false);
    }
    private void OpenNotification()
    {
        notificationPanel.SetActive(true);
    }
    private void UpdateNotificationText(string notificationTextInput)
    {
        notificationUIText.SetLocalizationFont();
        notificationUIText.text = notificationTextInput;
    }
    private void UpdateDecorationNotificationText(string notificationTextInput)
    {
        decorationNotificationUIText.SetLocalizationFont();
        decorationNotificationUIText.text = notificationTextInput;
    }
    private void OnDestroy()
    {
        SingletonMono<EventManager>.Instance.StopListening("OnNotify", OnNotify);
        SingletonMono<EventManager>.Instance.StopListening("OnDecorationNotify", OnDecorationNotify);
    }
}
