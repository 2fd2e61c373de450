/*
 * Finishes a task only when two conditions are both met: the submit button was clicked, and enough
 * A02TrashItem targets raised Trashed. Each path sets its own flag and calls TryFinishTask. That
 * method proceeds only when both flags are set and _isFinishing is not, so the finish runs once,
 * whichever condition comes last. Finishing saves through an A02SavePanel on top, shows
 * finishObject, and starts a delayed black transition that turns gameobjectScene off. Trash events
 * are subscribed in OnEnable and dropped in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class Data2Task : MonoBehaviour
{
    [Header("Button")]
    [SerializeField] private Button targetButton;
    
    [Header("Submission")]
    [SerializeField] private GameObject submitObject;
    [SerializeField] private GameObject submitObjectDisable;

    [Header("TrashBin")]
    [SerializeField] private GameObject trashbinObject;

    [SerializeField] private GameObject finishObject;

    [Header("Trash Targets")]
    [SerializeField] private A02TrashItem[] trashTargets;

    [SerializeField] private GameObject gameobjectScene;

    [Header("Black Transition")]
    [SerializeField] private CanvasGroup blackGroup;
    [SerializeField] private float fadeInDuration = 0.25f;
    [SerializeField] private float holdBlackDuration = 0.05f;
    [SerializeField] private float fadeOutDuration = 0.25f;
    [SerializeField] private float delayBeforeTransition = 2f;

    private int RequiredTrashCount
    {
        // Equals the array length; a null array yields 0.
        get { return trashTargets == null ? 0 : trashTargets.Length; }
    }

    private Coroutine _transitionCo;
    private int _currentTrashCount;
    private bool _submissionCompleted;
    private bool _trashCompleted;
    private bool _isFinishing;

    private void Awake()
    {
        if (targetButton != null)
        {
            targetButton.onClick.AddListener(OnClickButton);
        }

        if (blackGroup != null)
        {
            blackGroup.alpha = 0f;
            blackGroup.blocksRaycasts = false;
            blackGroup.interactable = false;
        }
    }

    private void OnEnable()
    {
        SubscribeTrashTargets();
    }

    private void OnDisable()
    {
        UnsubscribeTrashTargets();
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
        // Repeat clicks are ignored once submission is recorded, so the submit objects toggle only
        // once.
        if (_submissionCompleted)
        {
            return;
        }

        _submissionCompleted = true;

        // 点击自己之后立刻锁按钮本身
        if (targetButton != null)
        {
            targetButton.interactable = false;
        }

        if (submitObject)
            submitObject.SetActive(true);

        if (submitObjectDisable)
            submitObjectDisable.SetActive(false);

        TryFinishTask();
    }

    private void SubscribeTrashTargets()
    {
        if (trashTargets == null)
        {
            return;
        }

        for (int i = 0; i < trashTargets.Length; i++)
        {
            if (trashTargets[i] == null)
            {
                continue;
            }

            // Removing the handler before adding it means repeated enables never stack duplicate
            // handlers on the same item.
            trashTargets[i].Trashed -= HandleTargetTrashed;
            trashTargets[i].Trashed += HandleTargetTrashed;
        }
    }

    private void UnsubscribeTrashTargets()
    {
        if (trashTargets == null)
        {
            return;
        }

        for (int i = 0; i < trashTargets.Length; i++)
        {
            if (trashTargets[i] == null)
            {
                continue;
            }

            trashTargets[i].Trashed -= HandleTargetTrashed;
        }
    }

    private void HandleTargetTrashed(A02TrashItem trashItem)
    {
        // Events after the trash step is done, or while finishing, are ignored, so the count stops
        // at the moment the requirement is met.
        if (_trashCompleted || _isFinishing)
        {
            return;
        }

        _currentTrashCount++;

        // For example, with three targets the third Trashed event completes the trash step and
        // shows trashbinObject.
        if (_currentTrashCount >=RequiredTrashCount)
        {
            _trashCompleted = true;

            if(trashbinObject)
                trashbinObject.SetActive(true);
        }

        // Runs on every trash event, but returns early until submission is also done.
        TryFinishTask();
    }
    private void TryFinishTask()
    {
        if (!_submissionCompleted)
        {
            return;
        }

        if (!_trashCompleted)
        {
            return;
        }

        if (_isFinishing)
        {
            return;
        }

        // Set before any side effect, so a later call from either path cannot start a second
        // finish.
        _isFinishing = true;

        if (((GardeRen.Core.Singletons.SingletonEntity<ResumePlease.GameUIManager>.Instance.GetTopmostPanel() as ResumePlease.A02Breakdown.A02SavePanel) is ResumePlease.A02Breakdown.A02SavePanel s))
        {
            s.CompleteSaveData();
        }

        if (finishObject)
            finishObject.SetActive(true);

        if (_transitionCo != null)
            StopCoroutine(_transitionCo);

        _transitionCo = StartCoroutine(BlackTransitionThenDisable());
    }
    private System.Collections.IEnumerator BlackTransitionThenDisable()
    {
        // 等待黑幕出现前的延迟
        if (delayBeforeTransition > 0f)
            yield return new WaitForSecondsRealtime(delayBeforeTransition);

        // Without an overlay, the old scene is switched off right after the delay, with no fade.
        if (!blackGroup)
        {
            if (gameobjectScene)
            {
                gameobjectScene.SetActive(false);
            }
            yield break;
        }

        // 先让遮罩开始拦截点击
        blackGroup.blocksRaycasts = true;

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

        // Reached only when blackGroup exists, so it is dereferenced here without a check.
        blackGroup.blocksRaycasts = false;
        _transitionCo = null;
    }

    private System.Collections.IEnumerator FadeCanvasGroup(CanvasGroup cg, float from, float to, float duration)
    {
        // This version has no null guard on cg; it is only called after the blackGroup check
        // above.
        cg.alpha = from;

        if (duration <= 0.0001f)
        {
            cg.alpha = to;
            yield break;
        }

        float t = 0f;
        while (t < duration)
        {
            // Unscaled delta keeps the fade moving even when Time.timeScale is 0.
            t += Time.unscaledDeltaTime;
            float a = Mathf.Clamp01(t / duration);
            cg.alpha = Mathf.Lerp(from, to, a);
            yield return null;
        }

        cg.alpha = to;
    }
}
