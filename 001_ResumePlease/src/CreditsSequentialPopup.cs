/*
 * Plays a list of UI objects one at a time as timed credits, then shows a closing object that the
 * player dismisses with a click. PlaySequence fades each target's CanvasGroup in, holds it, then
 * fades it out. FadeCanvasGroup and Wait poll input every frame, so a Dialog.Next press cuts the
 * current item short; when a click area is set, the pointer must also be inside it. Three flags
 * are the state shared between the sequence and the input checks: _canSkipCurrent is true only
 * while a credit item runs, and _isFinalShowing turns the same press into closing this whole
 * object. Play, and OnEnable when playOnEnable is set, first hide everything and then restart the
 * coroutine.
 */
using ResumePlease;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GardeRen4unity;

public class CreditsSequentialPopup : MonoBehaviour
{
    [Header("Targets")]
    [SerializeField] private List<GameObject> targets = new List<GameObject>();

    [Header("Timing")]
    [SerializeField] private float totalDurationPerItem = 20f;
    [SerializeField] private float fadeInDuration = 4f;
    [SerializeField] private float fadeOutDuration = 4f;

    [SerializeField] private bool playOnEnable = true;
    [SerializeField] private bool useUnscaledTime = true;

    [Header("Final Object")]
    [SerializeField] private GameObject finalObject;

    [Header("Click Detect")]
    [SerializeField] private GameObject clickDetectObject;

    /// <summary>
    /// PrepareTargets fills this with one CanvasGroup per non-null target; PlaySequence fetches
    /// each group again from the target itself.
    /// </summary>
    private readonly List<CanvasGroup> _groups = new List<CanvasGroup>();
    private Coroutine _playCo;

    private CanvasGroup _finalGroup;
    private RectTransform _clickDetectRect;

    /// <summary>
    /// _skipRequested latches a skip for the current item until the next item resets it.
    /// _canSkipCurrent allows skip input only during credit items. _isFinalShowing sends input to
    /// closing instead.
    /// </summary>
    private bool _skipRequested;
    private bool _canSkipCurrent;
    private bool _isFinalShowing;

    private void Awake()
    {
        PrepareTargets();
        PrepareFinalObject();
        CacheClickDetectRect();
    }

    private void OnEnable()
    {
        PrepareTargets();
        PrepareFinalObject();
        CacheClickDetectRect();

        _skipRequested = false;
        _canSkipCurrent = false;
        _isFinalShowing = false;

        if (playOnEnable)
        {
            Play();
        }

        // UI navigation stays off while the credits run, and OnDisable turns it back on.
        GameInputController.Instance.SetUiNavigateEnabled(false);
    }

    private void OnDisable()
    {
        // This also ends the sequence when the object is disabled from inside it, for example by
        // the final click.
        if (_playCo != null)
        {
            StopCoroutine(_playCo);
            _playCo = null;
        }

        _skipRequested = false;
        _canSkipCurrent = false;
        _isFinalShowing = false;

        GameInputController.Instance.SetUiNavigateEnabled(true);
    }

    [ContextMenu("Play")]
    public void Play()
    {
        // A restart stops any running sequence first, so two coroutines never fade the same
        // groups.
        if (_playCo != null)
        {
            StopCoroutine(_playCo);
        }

        PrepareTargets();
        PrepareFinalObject();
        CacheClickDetectRect();

        _skipRequested = false;
        _canSkipCurrent = false;
        _isFinalShowing = false;

        _playCo = StartCoroutine(PlaySequence());
    }

    private void CacheClickDetectRect()
    {
        _clickDetectRect = clickDetectObject != null
            ? clickDetectObject.GetComponent<RectTransform>()
            : null;
    }

    /// <summary>
    /// Every target is left inactive, transparent and non-interactive. A missing CanvasGroup is
    /// added so the fades always have one to drive, and null entries are skipped.
    /// </summary>
    private void PrepareTargets()
    {
        _groups.Clear();

        for (int i = 0; i < targets.Count; i++)
        {
            GameObject go = targets[i];
            if (go == null)
            {
                continue;
            }

            CanvasGroup cg = go.GetComponent<CanvasGroup>();
            if (cg == null)
            {
                cg = go.AddComponent<CanvasGroup>();
            }

            cg.alpha = 0f;
            cg.blocksRaycasts = false;
            cg.interactable = false;

            // PrepareTargets 以關閉顯示，播放時才打開
            go.SetActive(false);

            _groups.Add(cg);
        }
    }

    private void PrepareFinalObject()
    {
        if (finalObject == null)
        {
            return;
        }

        _finalGroup = finalObject.GetComponent<CanvasGroup>();
        if (_finalGroup == null)
        {
            _finalGroup = finalObject.AddComponent<CanvasGroup>();
        }

        _finalGroup.alpha = 0f;
        _finalGroup.blocksRaycasts = false;
        _finalGroup.interactable = false;

        finalObject.SetActive(false);
    }

    private IEnumerator PlaySequence()
    {
        // Clamped at zero: with totalDurationPerItem 6 and 4-second fades the raw value is -2, so
        // the item has no hold and just fades in and out.
        float holdDuration = Mathf.Max(0f, totalDurationPerItem - fadeInDuration - fadeOutDuration);

        for (int i = 0; i < targets.Count; i++)
        {
            GameObject go = targets[i];
            if (go == null)
            {
                continue;
            }

            CanvasGroup cg = go.GetComponent<CanvasGroup>();
            if (cg == null)
            {
                cg = go.AddComponent<CanvasGroup>();
            }

            // Each item starts with a clean skip state, so a skip on the previous item does not
            // carry over.
            _skipRequested = false;
            _canSkipCurrent = true;
            _isFinalShowing = false;

            // 先打開，再強制刷新 layout / 文字排版
            go.SetActive(true);

            // 兩拍很重要，確保 TMP 內容與 LayoutRebuilder 都先吃到正確高度
            yield return null;
            Canvas.ForceUpdateCanvases();

            // 確保一開始是透明狀態，避免 SetActive(true) 當幀顯示出來
            cg.alpha = 0f;
            cg.blocksRaycasts = false;
            cg.interactable = false;

            // 再等一拍，讓透明狀態先真正落到畫面
            yield return null;

            // fade in
            yield return FadeCanvasGroup(cg, 0f, 1f, fadeInDuration);

            // A skip during fade-in makes FadeCanvasGroup return with alpha part way. The item is
            // then hidden at once, and both the hold and the fade-out are passed over.
            if (_skipRequested)
            {
                go.SetActive(false);
                cg.alpha = 0f;
                yield return null;
                continue;
            }

            // hold
            if (holdDuration > 0f)
            {
                // Wait also returns early on a skip, and the check below catches it.
                yield return Wait(holdDuration);
            }

            if (_skipRequested)
            {
                go.SetActive(false);
                cg.alpha = 0f;
                yield return null;
                continue;
            }

            // fade out
            yield return FadeCanvasGroup(cg, 1f, 0f, fadeOutDuration);

            // 關閉前再收一次，避免最後一幀還露出
            go.SetActive(false);
            cg.alpha = 0f;
            yield return null;
        }

        // 最後一個物件消失後，顯示 finalObject
        _skipRequested = false;
        _canSkipCurrent = false;
        _isFinalShowing = true;

        if (finalObject != null)
        {
            finalObject.SetActive(true);

            // 等一拍 layout 與文字吃到正確大小
            yield return null;
            Canvas.ForceUpdateCanvases();

            // PrepareFinalObject normally caches this group; this lookup covers the case where it
            // was not cached yet.
            if (_finalGroup == null)
            {
                _finalGroup = finalObject.GetComponent<CanvasGroup>();
            }

            if (_finalGroup != null)
            {
                _finalGroup.alpha = 0f;
                _finalGroup.blocksRaycasts = false;
                _finalGroup.interactable = false;

                yield return null;

                // A press during this fade-in already counts as a close, because _isFinalShowing
                // is set.
                yield return FadeCanvasGroup(_finalGroup, 0f, 1f, fadeInDuration);

                // 如果在淡入過程中物件被關掉，就不要繼續把它打開
                if (!gameObject.activeInHierarchy)
                {
                    yield break;
                }

                // 淡入完成後，允許後續點擊關閉
                _finalGroup.blocksRaycasts = true;
                _finalGroup.interactable = true;
            }

            // This waits frame by frame for a close press. Deactivating this object triggers
            // OnDisable, which stops the coroutine and restores UI navigation.
            while (gameObject.activeInHierarchy)
            {
                if (CheckCloseOnFinalClick())
                {
                    gameObject.SetActive(false);
                    yield break;
                }

                yield return null;
            }
        }

        // Reached when there is no final object; the other exits leave through yield break or
        // because the object was disabled.
        _playCo = null;
    }

    /// <summary>
    /// Lerps alpha from 'from' to 'to' over duration seconds, in scaled or unscaled time per
    /// useUnscaledTime. A duration at or below 0.0001 jumps straight to the end value. Skip or
    /// close input stops the fade early and leaves alpha where it was; otherwise it ends exactly on
    /// 'to'. Example: with duration 4, after 1 s k is 0.25, so a fade-in shows alpha 0.25.
    /// </summary>
    private IEnumerator FadeCanvasGroup(CanvasGroup cg, float from, float to, float duration)
    {
        if (cg == null)
        {
            yield break;
        }

        cg.alpha = from;

        if (duration <= 0.0001f)
        {
            cg.alpha = to;
            yield break;
        }

        float t = 0f;

        while (t < duration)
        {
            if (CheckSkipCurrentObject())
            {
                yield break;
            }

            if (CheckCloseOnFinalClick())
            {
                gameObject.SetActive(false);
                yield break;
            }

            t += useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            float k = Mathf.Clamp01(t / duration);
            cg.alpha = Mathf.Lerp(from, to, k);
            yield return null;
        }

        cg.alpha = to;
    }

    /// <summary>
    /// Counts elapsed time without changing any visuals and returns early on a skip; a non-positive
    /// duration returns at once.
    /// </summary>
    private IEnumerator Wait(float duration)
    {
        if (duration <= 0f)
        {
            yield break;
        }

        float t = 0f;
        while (t < duration)
        {
            if (CheckSkipCurrentObject())
            {
                yield break;
            }

            t += useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Returns true as soon as a skip is latched. Otherwise it latches a new skip only for a
    /// Dialog.Next press this frame while a credit item is skippable, and only inside the click
    /// area when one is set.
    /// </summary>
    private bool CheckSkipCurrentObject()
    {
        if (_skipRequested)
        {
            return true;
        }

        if (!_canSkipCurrent)
        {
            return false;
        }

        if (!GameInputController.Instance.PlayerInput.Dialog.Next.WasPressedThisFrame())
        {
            return false;
        }

        if (_clickDetectRect == null)
        {
            _skipRequested = true;
            return true;
        }

        Canvas canvas = _clickDetectRect.GetComponentInParent<Canvas>();
        Camera cam = null;

        // Screen Space Overlay canvases need a null camera for the hit test; other render modes
        // use the canvas world camera.
        if (canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay)
        {
            cam = canvas.worldCamera;
        }

        bool isInside = RectTransformUtility.RectangleContainsScreenPoint(
            _clickDetectRect,
            InputCompat.PointerPos(),
            cam
        );

        if (isInside)
        {
            _skipRequested = true;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Uses the same hit test as CheckSkipCurrentObject but latches nothing, and answers only while
    /// the final object is showing. With no click area set, any press closes.
    /// </summary>
    private bool CheckCloseOnFinalClick()
    {
        if (!_isFinalShowing)
        {
            return false;
        }

        if (!GameInputController.Instance.PlayerInput.Dialog.Next.WasPressedThisFrame())
        {
            return false;
        }

        if (_clickDetectRect == null)
        {
            return true;
        }

        Canvas canvas = _clickDetectRect.GetComponentInParent<Canvas>();
        Camera cam = null;

        if (canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay)
        {
            cam = canvas.worldCamera;
        }

        return RectTransformUtility.RectangleContainsScreenPoint(
            _clickDetectRect,
            InputCompat.PointerPos(),
            cam
        );
    }
}
