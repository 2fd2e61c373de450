/*
 * Runs alpha fades on one Image through coroutines hosted by an owning MonoBehaviour. SwitchSprite
 * and FadeOut both call Stop first, so a new request cancels the running one without calling its
 * onComplete. The new fade then starts from whatever alpha the image had reached. SwitchSprite
 * fades the visible sprite out, swaps in the new one, then fades back in, while FadeOut only fades
 * to transparent. IsTransitioning reads the stored coroutine handle, which each coroutine clears
 * just before it calls onComplete.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.UI.CGPanel
{
    public sealed class CGHelper
    {
        private const float CGFadeDuration = 1.0f;
        private const bool UseUnscaledTime = true;

        private readonly MonoBehaviour _owner;
        private readonly Image _targetImage;
        private Coroutine _transitionCoroutine;

        public bool IsTransitioning => _transitionCoroutine != null;

        public CGHelper(MonoBehaviour owner, Image targetImage)
        {
            _owner = owner;
            _targetImage = targetImage;
        }

        /// <summary>
        /// Cancels the running transition, and its onComplete is never called.
        /// </summary>
        public void Stop()
        {
            if (_transitionCoroutine == null)
            {
                return;
            }

            _owner.StopCoroutine(_transitionCoroutine);
            _transitionCoroutine = null;
        }

        public void SetSpriteImmediate(Sprite sprite)
        {
            _targetImage.sprite = sprite;
            Color color = _targetImage.color;
            color.a = 1f;
            _targetImage.color = color;
        }

        public void ResetAlphaToOpaque()
        {
            Color color = _targetImage.color;
            color.a = 1f;
            _targetImage.color = color;
        }

        public void SwitchSprite(Sprite newSprite, System.Action onComplete = null)
        {
            Stop();
            _transitionCoroutine = _owner.StartCoroutine(SwitchSpriteCoroutine(newSprite, onComplete));
        }

        public void FadeOut(System.Action onComplete = null)
        {
            Stop();
            _transitionCoroutine = _owner.StartCoroutine(FadeAlphaCoroutine(0f, onComplete));
        }

        private IEnumerator SwitchSpriteCoroutine(Sprite newSprite, System.Action onComplete)
        {
            Color color = _targetImage.color;

            // A missing or nearly invisible sprite skips the fade-out and drops alpha straight to
            // 0, so the new sprite always fades in from transparent. For example, a fade
            // interrupted at alpha 0.4 runs from 0.4 to 0 over the full second, then from 0 to 1.
            if (_targetImage.sprite != null && color.a > 0.001f)
            {
                yield return FadeImageAlpha(color.a, 0f, CGFadeDuration);
            }
            else
            {
                color.a = 0f;
                _targetImage.color = color;
            }

            _targetImage.sprite = newSprite;
            yield return FadeImageAlpha(_targetImage.color.a, 1f, CGFadeDuration);

            _transitionCoroutine = null;
            onComplete?.Invoke();
        }

        private IEnumerator FadeAlphaCoroutine(float targetAlpha, System.Action onComplete)
        {
            yield return FadeImageAlpha(_targetImage.color.a, targetAlpha, CGFadeDuration);
            _transitionCoroutine = null;
            onComplete?.Invoke();
        }

        private IEnumerator FadeImageAlpha(float from, float to, float duration)
        {
            Color color = _targetImage.color;
            color.a = from;
            _targetImage.color = color;

            // A non-positive duration snaps to the target alpha instead of dividing by it.
            if (duration <= 0.0001f)
            {
                color.a = to;
                _targetImage.color = color;
                yield break;
            }

            float time = 0f;
            while (time < duration)
            {
                // Unscaled delta time keeps fades running while Time.timeScale is 0.
                time += Time.unscaledDeltaTime;
                // t is clamped because the last frame's time overshoots duration, and the clamp
                // makes that frame land exactly on the target alpha.
                float t = Mathf.Clamp01(time / duration);
                color.a = Mathf.Lerp(from, to, t);
                _targetImage.color = color;
                yield return null;
            }

            color.a = to;
            _targetImage.color = color;
        }
    }
}
