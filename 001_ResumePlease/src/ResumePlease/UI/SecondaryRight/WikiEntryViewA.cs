/*
 * View for a text-only wiki entry. Refresh picks the layout from the save's unlocked flag. The
 * locked layout shows the title, hides the content and shows the lock with the config's required
 * level, e.g. level 3 as "Lv.3". The unlocked layout shows title and localized content and hides
 * the lock. PlayUnlockAnimation waits unlockAnimationTime seconds, hides the lock root and then
 * runs the callback.
 */
using System;
using System.Collections;
using ResumePlease.Interview.Configs;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;

namespace ResumePlease.UI.SecondaryRight
{
    /// <summary>
    /// 只有文字的Wiki条目：未解锁时显示锁和等级
    /// </summary>
    public class WikiEntryViewA : MonoBehaviour
    {
        public TextMeshProUGUI titleText;
        public TextMeshProUGUI contentText;
        public GameObject lockedRoot;
        public TextMeshProUGUI lockedLevelText;
        public float unlockAnimationTime = 0.5f;

        public void Show(bool show)
        {
            gameObject.SetActive(show);
        }

        public void RefreshLocked(WikiConfig config)
        {
            titleText.SetLocalizationLabel(config.title);
            contentText.gameObject.SetActive(false);
            lockedRoot.SetActive(true);
            lockedLevelText.text = $"Lv.{config.level}";
        }

        public void Refresh(WikiConfig config, WikiSaveData save)
        {
            if (!save.unlocked)
            {
                RefreshLocked(config);
                return;
            }

            titleText.SetLocalizationLabel(config.title);
            contentText.SetLocalizationLabel(config.content);
            contentText.gameObject.SetActive(true);
            lockedRoot.SetActive(false);
        }

        /// <summary>
        /// 锁消失后回调
        /// </summary>
        public void PlayUnlockAnimation(Action onComplete)
        {
            // Stopping earlier coroutines makes a repeated call restart the wait, and the earlier
            // callback is never invoked.
            StopAllCoroutines();
            StartCoroutine(UnlockAnimation(onComplete));
        }

        private IEnumerator UnlockAnimation(Action onComplete)
        {
            // WaitForSeconds follows scaled time, and Unity stops coroutines when the object is
            // deactivated. Hiding the entry during the wait therefore skips the callback.
            yield return new WaitForSeconds(unlockAnimationTime);
            lockedRoot.SetActive(false);
            onComplete?.Invoke();
        }
    }
}
