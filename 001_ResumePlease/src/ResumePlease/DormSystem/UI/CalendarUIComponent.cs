/*
 * Each time the popup is enabled it refreshes every day icon from the saved settlement history,
 * matching each day's rating against the configured calendar icons. The close button only
 * deactivates the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem.UI
{
    /// <summary>
    /// 日历弹窗：dayIcons[i]显示第i+1天结算评级的图标（dormGameConfig.calendarIcon），没有结算的天不显示
    /// </summary>
    public class CalendarUIComponent : MonoBehaviour
    {
        public List<Image> dayIcons = new List<Image>();
        public Button closeButton;

        private void Awake()
        {
            if (closeButton != null)
            {
                closeButton.onClick.AddListener(() => gameObject.SetActive(false));
            }
        }

        private void OnEnable()
        {
            var histories = SingletonEntity<GameSaveManager>.Instance.GameData.settlementHistories;
            var icons = SingletonEntity<GameManager>.Instance.setting.dormGameConfig.calendarIcon;
            for (int i = 0; i < dayIcons.Count; i++)
            {
                int day = i + 1;
                var settlement = histories.Find(item => item.day == day);
                // A day with no settlement, or whose rating has no icon entry, gets a null icon
                // and its Image is hidden; for example, dayIcons[2] shows the icon for the rating
                // of the day-3 settlement.
                var icon = settlement == null ? null : icons.Find(item => item.rating == settlement.rating);
                dayIcons[i].gameObject.SetActive(icon != null);
                if (icon != null)
                {
                    dayIcons[i].sprite = icon.icon;
                }
            }
        }
    }
}
