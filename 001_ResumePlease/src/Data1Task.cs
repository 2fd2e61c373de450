/*
 * Completes a task once when targetButton is clicked. It shows two objects and locks the button.
 * If the topmost panel is an A02SavePanel, it asks that panel to complete its save. It then starts
 * a delayed transition that hides objectToDisable, waits delayBeforeTransition, fades a black
 * overlay in, and turns gameobjectScene off while the screen is black. Finally it fades back out.
 * All waits use unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;

public class Data1Task : MonoBehaviour
{
    [Header("Button")]
    [SerializeField] private Button targetButton;
    
    [SerializeField] private GameObject targetObjectA;
    [SerializeField] private GameObject targetObjectB;
    [SerializeField] private GameObject gameobjectScene;
    [SerializeField] private GameObject objectToDisable;

    [Header("Black Transition")]
    [SerializeField] private CanvasGroup blackGroup;
    [SerializeField] private float fadeInDuration = 0.25f;
    [SerializeField] private float holdBlackDuration = 0.05f;
    [SerializeField] private float fadeOutDuration = 0.25f;
    [SerializeField] private float delayBeforeTransition = 2f;

    private Coroutine _transitionCo;

    private void Awake()
    {
        if (targetButton != null)
        {
            targetButton.onClick.AddListener(OnClickButton);
        }

        // Defaulting to this GameObject means the disable step targets the component's own host.
        // The coroutine therefore defers that disable to its last step.
        if (objectToDisable == null)
        {
            objectToDisable = gameObject;
        }

        if (blackGroup != null)
        {
            blackGroup.alpha = 0f;
            blackGroup.blocksRaycasts = false;
            blackGroup.interactable = false;
        }
    }

    private void OnDestroy()
    {
        if (targetButton != null)
        {
            targetButton.onClick.RemoveListener(OnClickButton);
        }
    }

    public void OnClickButton()
    {
        if (targetObjectA)
        {
            targetObjectA.SetActive(true);
        }
        if (targetObjectB)
        {
            targetObjectB.SetActive(true);
        }
        
        if (targetButton != null)
        {
            targetButton.interactable = false;
        }

        // Restarting discards any transition already in progress instead of queueing a second one.
        if (_transitionCo != null)
            StopCoroutine(_transitionCo);

        // 在黑幕转场前先保存数据
        if ((GardeRen.Core.Singletons.SingletonEntity<ResumePlease.GameUIManager>.Instance.GetTopmostPanel() as ResumePlease.A02Breakdown.A02SavePanel) is ResumePlease.A02Breakdown.A02SavePanel s)
        {
            s.CompleteSaveData();
        }

        _transitionCo = StartCoroutine(BlackTransitionThenDisable());
    }

    private System.Collections.IEnumerator BlackTransitionThenDisable()
    {
        // 先关闭物体（若本组件在其下，则在转场结束后关闭）
        bool disableAtEnd = objectToDisable && transform.IsChildOf(objectToDisable.transform);
        if (objectToDisable && !disableAtEnd)
        {
            objectToDisable.SetActive(false);
        }

        // 黑幕拦截点击
        if (blackGroup)
            blackGroup.blocksRaycasts = true;

        // 等待黑幕出现前的延迟
        if (delayBeforeTransition > 0f)
            yield return new WaitForSecondsRealtime(delayBeforeTransition);

        // 黑幕淡入
        yield return FadeCanvasGroup(blackGroup, 0f, 1f, fadeInDuration);

        // 黑幕停留
        if (holdBlackDuration > 0f)
            yield return new WaitForSecondsRealtime(holdBlackDuration);

        // 黑屏状态下关闭旧场景
        if (gameobjectScene)
        {
            gameobjectScene.SetActive(false);
        }

        // 黑幕淡出
        yield return FadeCanvasGroup(blackGroup, 1f, 0f, fadeOutDuration);

        // Click blocking is released and the handle cleared before the deferred disable, because
        // deactivating the host ends this coroutine at that point.
        if (blackGroup)
            blackGroup.blocksRaycasts = false;
        _transitionCo = null;    
        if (disableAtEnd)
            objectToDisable.SetActive(false);
    }

    private System.Collections.IEnumerator FadeCanvasGroup(CanvasGroup cg, float from, float to, float duration)
    {
        // A missing overlay makes every fade a no-op, so the delays and the scene switch still run
        // without any visual cover.
        if (cg == null)
            yield break;

        cg.alpha = from;

        if (duration <= 0.0001f)
        {
            cg.alpha = to;
            yield break;
        }

        float t = 0f;
        while (t < duration)
        {
            // Elapsed time uses unscaled delta, so the fade progresses even when Time.timeScale is
            // 0.
            t += Time.unscaledDeltaTime;
            float a = Mathf.Clamp01(t / duration);
            cg.alpha = Mathf.Lerp(from, to, a);
            yield return null;
        }

        cg.alpha = to;
    }
}
