/*
 * Runs two dialogs. The confirm/cancel notification stores its two callbacks until a button is
 * pressed, and the decoration notice has one button that only closes it. Button listeners are
 * registered once in Awake, and each Show call sets the localized font and the text, then
 * activates its panel.
 */
using System;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.DormSystem.UI
{
    /// <summary>
    /// 宿舍提示框：确认/取消的通知，以及只有一个确认按钮的物品说明
    /// </summary>
    public class DormNotificationUI : MonoBehaviour
    {
        [SerializeField] private GameObject notificationPanel;
        [SerializeField] private TextMeshProUGUI notificationText;
        [SerializeField] private Button confirmButton;
        [SerializeField] private Button cancelButton;
        [SerializeField] private GameObject decorationNotificationPanel;
        [SerializeField] private TextMeshProUGUI decorationNotificationText;
        [SerializeField] private Button decorationConfirmButton;

        private Action _onConfirm;
        private Action _onCancel;

        private void Awake()
        {
            confirmButton.onClick.AddListener(() => CloseNotification(_onConfirm));
            cancelButton.onClick.AddListener(() => CloseNotification(_onCancel));
            decorationConfirmButton.onClick.AddListener(() => decorationNotificationPanel.SetActive(false));
        }

        public void ShowNotification(string message, Action onConfirm, Action onCancel)
        {
            // A second ShowNotification before the first is closed replaces the pending callbacks,
            // so only the latest pair can run.
            _onConfirm = onConfirm;
            _onCancel = onCancel;
            notificationText.SetLocalizationFont();
            notificationText.text = message;
            notificationPanel.SetActive(true);
        }

        public void ShowDecorationNotification(string message)
        {
            decorationNotificationText.SetLocalizationFont();
            decorationNotificationText.text = message;
            decorationNotificationPanel.SetActive(true);
        }

        private void CloseNotification(Action callback)
        {
            // The callbacks are cleared and the panel hidden before the callback is invoked, so a
            // callback can open a new notification without it being cleared or hidden afterwards.
            _onConfirm = null;
            _onCancel = null;
            notificationPanel.SetActive(false);
            callback?.Invoke();
        }
    }
}
