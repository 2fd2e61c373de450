/*
 * Popup that shows a commodity's icon and localized name, found by id in the config manager's
 * commodity dictionary. It hides itself after showTime seconds. An unknown id logs an error and
 * leaves the object unchanged.
 */
using System.Collections;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.UI.SecondaryRight
{
    /// <summary>
    /// 领取物品后的提示，显示一段时间后隐藏
    /// </summary>
    public class WikiGotItemUIComponent : MonoBehaviour
    {
        public Image icon;
        public TextMeshProUGUI nameText;
        public float showTime = 2f;

        public void ShowByItemId(string itemId)
        {
            if (!GameConfigManager.Instance.commodityDict.TryGetValue(itemId, out var config))
            {
                Debug.LogError($"[WikiGotItemUIComponent] 没有物品 {itemId}");
                return;
            }

            // The icon and name fields are optional; unassigned ones are skipped.
            if (icon != null) icon.sprite = config.icon;
            if (nameText != null) nameText.SetLocalizationLabel(config.name);
            gameObject.SetActive(true);
            // Activation comes first because Unity cannot start a coroutine on an inactive object.
            // Stopping older coroutines lets a new item restart the full showTime instead of being
            // hidden by an earlier timer.
            StopAllCoroutines();
            StartCoroutine(HideLater());
        }

        private IEnumerator HideLater()
        {
            yield return new WaitForSeconds(showTime);
            gameObject.SetActive(false);
        }
    }
}
