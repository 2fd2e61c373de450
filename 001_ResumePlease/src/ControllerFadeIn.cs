/*
 * Fades a target object's CanvasGroup from transparent to opaque over fadeDuration, and can also
 * hide it instantly. Awake falls back to this GameObject and its CanvasGroup, then leaves the
 * target inactive with alpha 0 and input off. ShowWithFade activates the target and runs FadeIn,
 * which turns interaction and raycasts back on only after the fade ends. The running coroutine is
 * kept in _fadeCo so that a new show or a hide stops it first.
 */
using System.Collections;
using UnityEngine;

public class ControllerFadeIn : MonoBehaviour
{
    [SerializeField]
    private GameObject targetObject; // 要淡入的对象
    [SerializeField]
    private CanvasGroup targetCanvasGroup; // 要淡入的 CanvasGroup
    [SerializeField]
    private float fadeDuration = 0.3f; // 淡入持续时间

    /// <summary>
    /// Handle of the running FadeIn, or null when none is running; FadeIn clears it when it
    /// finishes, and HideImmediately clears it when it stops the fade.
    /// </summary>
    private Coroutine _fadeCo;

    private void Awake()
    {
        if (targetObject == null)
        {
            targetObject = gameObject;
        }

        if (targetCanvasGroup == null && targetObject != null)
        {
            targetCanvasGroup = targetObject.GetComponent<CanvasGroup>();
        }

        ResetToHiddenState();
    }

    /// <summary>
    ///   CanvasGroup 从 alpha=0 开始向 alpha=1 过渡
    /// </summary>
    public void ShowWithFade()
    {
        if (targetObject == null || targetCanvasGroup == null) return;

        if (_fadeCo != null)
        {
            StopCoroutine(_fadeCo);
        }

        // Activation comes before StartCoroutine because the target may be this GameObject, and a
        // coroutine cannot be started on an inactive one.
        targetObject.SetActive(true);
        // Alpha is forced back to 0 so that a show which interrupts an earlier fade restarts from
        // transparent instead of continuing where that fade stopped.
        targetCanvasGroup.alpha = 0f;
        targetCanvasGroup.interactable = false;
        targetCanvasGroup.blocksRaycasts = false;

        _fadeCo = StartCoroutine(FadeIn());
    }

    /// <summary>
    /// 立即隐藏
    /// </summary>
    public void HideImmediately()
    {
        if (targetObject == null || targetCanvasGroup == null) return;

        if (_fadeCo != null)
        {
            StopCoroutine(_fadeCo);
            _fadeCo = null;
        }

        ResetCanvasGroupState();
        targetObject.SetActive(false);
    }

    /// <summary>
    /// 淡入主逻辑
    /// </summary>
    private IEnumerator FadeIn()
    {
        float elapsed = 0f;

        while (elapsed < fadeDuration)
        {
            // Unscaled time keeps the fade running while Time.timeScale is 0; at 0.3 s and 60 fps
            // alpha rises by about 0.056 per frame, and a fadeDuration of 0 or less skips the loop
            // and jumps straight to full alpha.
            elapsed += Time.unscaledDeltaTime;
            targetCanvasGroup.alpha = Mathf.Clamp01(elapsed / fadeDuration);
            yield return null;
        }

        targetCanvasGroup.alpha = 1f;
        targetCanvasGroup.interactable = true;
        targetCanvasGroup.blocksRaycasts = true;

        _fadeCo = null;
    }

    /// <summary>
    /// 将目标重置为隐藏状态
    /// </summary>
    private void ResetToHiddenState()
    {
        if (targetCanvasGroup != null)
        {
            ResetCanvasGroupState();
        }

        if (targetObject != null)
        {
            targetObject.SetActive(false);
        }
    }

    /// <summary>
    /// 重置 CanvasGroup 状态
    /// </summary>
    private void ResetCanvasGroupState()
    {
        targetCanvasGroup.alpha = 0f;
        targetCanvasGroup.interactable = false;
        targetCanvasGroup.blocksRaycasts = false;
    }
}
