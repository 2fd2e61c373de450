/*
 * View for a wiki entry that grants an item. Refresh picks the locked or unlocked layout from the
 * save. Locked hides the content, button and item display and shows the lock with the required
 * level. Unlocked shows the content and sets the icon from the config's commodity. It then shows
 * the item display if that commodity is already held, or the action button if it is not held and
 * the given level reaches the entry's level. The button runs whatever onAction the latest refresh
 * stored in _onAction.
 */
using System;
using System.Collections;
using ResumePlease.Interview.Configs;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.UI.SecondaryRight
{
    /// <summary>
    /// 可以领取物品的Wiki条目：解锁后按钮领取，领取过的显示物品
    /// </summary>
    public class WikiEntryViewB : MonoBehaviour
    {
        public TextMeshProUGUI titleText;
        public TextMeshProUGUI contentText;
        public GameObject lockedRoot;
        public TextMeshProUGUI lockedLevelText;
        public Button actionButton;
        public GameObject itemPrefabRoot;
        public Image itemIcon;
        public float unlockAnimationTime = 0.5f;

        private Action _onAction;

        private void Awake()
        {
            // Wired once to the field rather than to a callback, so each refresh can swap the
            // action without adding listeners.
            actionButton.onClick.AddListener(() => _onAction?.Invoke());
        }

        public void Show(bool show)
        {
            gameObject.SetActive(show);
        }

        public void RefreshLocked(WikiConfig config, WikiSaveData save, int level, Action onAction)
        {
            _onAction = onAction;
            titleText.SetLocalizationLabel(config.title);
            contentText.gameObject.SetActive(false);
            lockedRoot.SetActive(true);
            lockedLevelText.text = $"Lv.{config.level}";
            actionButton.gameObject.SetActive(false);
            itemPrefabRoot.SetActive(false);
        }

        public void Refresh(WikiConfig config, WikiSaveData save, int level, Action onAction)
        {
            if (!save.unlocked)
            {
                RefreshLocked(config, save, level, onAction);
                return;
            }

            _onAction = onAction;
            titleText.SetLocalizationLabel(config.title);
            contentText.SetLocalizationLabel(config.content);
            contentText.gameObject.SetActive(true);
            lockedRoot.SetActive(false);
            // A config without a commodity asset gives null here. The entry then counts as not
            // got, and the icon keeps its previous sprite.
            var commodity = config.commoditySo != null ? config.commoditySo.config : null;
            if (itemIcon != null && commodity != null) itemIcon.sprite = commodity.icon;
            var got = commodity != null && HasGot(commodity.GetID());
            // Example: entry level 5, caller level 4, item not held hides both the button and the
            // item display. At level 5 the button appears.
            actionButton.gameObject.SetActive(!got && level >= config.level);
            itemPrefabRoot.SetActive(got);
        }

        public void PlayUnlockAnimation(Action onComplete)
        {
            StopAllCoroutines();
            // Restarts the wait on repeated calls. The earlier callback is dropped, as in the
            // text-only entry view.
            StartCoroutine(UnlockAnimation(onComplete));
        }

        /// <summary>
        /// Swaps the button for the item display without checking ownership, e.g. right after the
        /// action grants the item.
        /// </summary>
        public void ShowPrefabAndHideButton()
        {
            actionButton.gameObject.SetActive(false);
            itemPrefabRoot.SetActive(true);
        }

        private IEnumerator UnlockAnimation(Action onComplete)
        {
            yield return new WaitForSeconds(unlockAnimationTime);
            lockedRoot.SetActive(false);
            onComplete?.Invoke();
        }

        // 已领取：等待入库或已在仓库
        private static bool HasGot(string itemId)
        {
            var saveData = GameSaveManager.Instance.GameData.commoditySaveData;
            // Held means the id is in the ready list or any storage entry has the same id.
            return saveData.readyGotList.Contains(itemId) || saveData.storage.Exists(item => item.id == itemId);
        }
    }
}
