/*
 * Fades UI objects in and out through a CanvasGroup, adding one when the target has none. A static
 * map remembers the coroutine running for each target and the host that started it, so a new Show
 * or Hide first stops that fade and continues from the current alpha. Finish applies the end
 * state. After a fade-out it deactivates the object and restores full alpha and interactivity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ResumePlease.DormSystem.UI
{
    /// <summary>
    /// 宿舍电脑子窗口的淡入淡出：Show立即激活并淡入，Hide淡出后隐藏。协程由host运行，
    /// host未激活时直接切换到最终状态
    /// </summary>
    public static class DormFadeUI
    {
        public const float Duration = 0.2f;

        /// <summary>
        /// Keyed by target. An entry exists only while its coroutine runs and is removed when the
        /// fade completes or is stopped.
        /// </summary>
        private static readonly Dictionary<GameObject, (MonoBehaviour host, Coroutine routine)> _fading =
            new Dictionary<GameObject, (MonoBehaviour host, Coroutine routine)>();

        public static void Show(GameObject target, MonoBehaviour host)
        {
            Stop(target);
            var group = GetGroup(target);
            // Only an inactive target starts from alpha 0; a visible or mid-fade target fades up
            // from its current alpha.
            if (!target.activeSelf)
            {
                group.alpha = 0f;
                target.SetActive(true);
            }

            group.interactable = true;
            group.blocksRaycasts = true;
            Fade(target, group, 1f, host);
        }

        public static void Hide(GameObject target, MonoBehaviour host)
        {
            Stop(target);
            // An inactive target needs no fade, so Hide leaves its CanvasGroup untouched.
            if (!target.activeSelf)
            {
                return;
            }

            var group = GetGroup(target);
            group.interactable = false;
            group.blocksRaycasts = false;
            Fade(target, group, 0f, host);
        }

        private static void Fade(GameObject target, CanvasGroup group, float to, MonoBehaviour host)
        {
            // Coroutines cannot run on a null or inactive host, so the end state is applied at
            // once.
            if (host == null || !host.isActiveAndEnabled)
            {
                Finish(target, group, to);
                return;
            }

            _fading[target] = (host, host.StartCoroutine(FadeRoutine(target, group, to)));
        }

        private static IEnumerator FadeRoutine(GameObject target, CanvasGroup group, float to)
        {
            float from = group.alpha;
            float time = 0f;
            while (time < Duration)
            {
                time += Time.unscaledDeltaTime;
                // With Duration 0.2, fading from alpha 1 to 0 gives 0.5 at time 0.1; Lerp clamps
                // past 1, so the last frame lands exactly on the target.
                group.alpha = Mathf.Lerp(from, to, time / Duration);
                yield return null;
            }

            _fading.Remove(target);
            Finish(target, group, to);
        }

        private static void Finish(GameObject target, CanvasGroup group, float to)
        {
            group.alpha = to;
            if (to <= 0f)
            {
                target.SetActive(false);
                // 隐藏后复原，之后直接SetActive(true)也能显示和交互
                group.alpha = 1f;
                group.interactable = true;
                group.blocksRaycasts = true;
            }
        }

        private static void Stop(GameObject target)
        {
            if (_fading.TryGetValue(target, out var fading))
            {
                _fading.Remove(target);
                if (fading.host != null)
                {
                    fading.host.StopCoroutine(fading.routine);
                }
            }
        }

        private static CanvasGroup GetGroup(GameObject target)
        {
            var group = target.GetComponent<CanvasGroup>();
            return group != null ? group : target.AddComponent<CanvasGroup>();
        }
    }
}
