/*
 * Opens target with a pop-up animation when this UI element is double-clicked with the left
 * button, ignoring drags. A double click is recognized either from the event system's clickCount
 * or from two single clicks within maxInterval seconds of unscaled time. The animation grows
 * target from a small scale at this element's center to the anchored position and scale it had in
 * Awake, using a cubic ease-out. Nothing happens if target is already active. Without a
 * RectTransform, target is simply activated.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DoubleClickSetActive : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private GameObject target;
    [SerializeField] private float maxInterval = 0.28f;
    [Header("Popup Animation")]
    [SerializeField] private float animDuration = 0.25f;
    [SerializeField] private float startScaleFactor = 0.01f;
    [SerializeField] private bool useUnscaledTime = true;

    /// <summary>
    /// Starts far in the past, so the first click can never pair with an earlier one.
    /// </summary>
    private float _lastClickTime = -999f;
    private Coroutine _animCo;
    private RectTransform _selfRect;
    private RectTransform _targetRect;
    private Vector2 _targetOriginalAnchoredPos;
    private Vector3 _targetOriginalScale;
    /// <summary>
    /// Guards the cache so the resting position and scale are read only once, before any animation
    /// changes them.
    /// </summary>
    private bool _cachedTargetState;

    private void Awake()
    {
        _selfRect = GetComponent<RectTransform>();
        if (target != null)
        {
            _targetRect = target.GetComponent<RectTransform>();
            CacheTargetDefaultState();
        }
    }

    private void CacheTargetDefaultState()
    {
        if (_targetRect == null || _cachedTargetState)
        {
            return;
        }

        _targetOriginalAnchoredPos = _targetRect.anchoredPosition;
        _targetOriginalScale = _targetRect.localScale;
        _cachedTargetState = true;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
            return;

        // 拖拽状态不触发
        if (eventData.dragging)
            return;

        // 情况1：同一次连续点击里已经是第 2 次点击
        if (eventData.clickCount >= 2)
        {
            PlayOpen();
            // Resetting after an open means a third quick click starts a new pair instead of
            // pairing with the second.
            _lastClickTime = -999f;
            return;
        }

        // 情况2：两次单击间隔足够短，也算“双击”
        float now = Time.unscaledTime;
        // With maxInterval 0.28, clicks at 10.00 and 10.20 s differ by 0.20 and count as a double
        // click. Clicks at 10.00 and 10.40 do not, so 10.40 becomes the new reference time.
        if (now - _lastClickTime <= maxInterval)
        {
            PlayOpen();
            _lastClickTime = -999f;
            return;
        }

        _lastClickTime = now;
    }

    private void PlayOpen()
    {
        if (target == null)
            return;

        if (target.activeSelf)
            return;

        if (_targetRect == null)
        {
            target.SetActive(true);
            return;
        }

        CacheTargetDefaultState();

        if (_animCo != null)
            StopCoroutine(_animCo);

        _animCo = StartCoroutine(PlayOpenRoutine());
    }

    private System.Collections.IEnumerator PlayOpenRoutine()
    {
        target.SetActive(true);

        Vector2 startAnchoredPos = GetButtonCenterInTargetParentSpace();
        // Max keeps the start scale above zero even if startScaleFactor is 0 or negative.
        Vector3 startScale = _targetOriginalScale * Mathf.Max(0.0001f, startScaleFactor);
        _targetRect.anchoredPosition = startAnchoredPos;
        _targetRect.localScale = startScale;

        float t = 0f;
        while (t < animDuration)
        {
            t += useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            float p = Mathf.Clamp01(t / Mathf.Max(0.0001f, animDuration));
            // This is a cubic ease-out: halfway through, p is 0.5 and ease is 1 - 0.125 = 0.875,
            // so most of the motion happens early.
            float ease = 1f - Mathf.Pow(1f - p, 3f);

            _targetRect.anchoredPosition = Vector2.Lerp(startAnchoredPos, _targetOriginalAnchoredPos, ease);
            _targetRect.localScale = Vector3.Lerp(startScale, _targetOriginalScale, ease);

            yield return null;
        }

        // Snaps to the cached values, which also covers an animDuration of 0 or less, where the
        // loop never runs.
        _targetRect.anchoredPosition = _targetOriginalAnchoredPos;
        _targetRect.localScale = _targetOriginalScale;
        _animCo = null;
    }

    private Vector2 GetButtonCenterInTargetParentSpace()
    {
        if (_selfRect == null || _targetRect == null)
        {
            return _targetOriginalAnchoredPos;
        }

        RectTransform targetParentRect = _targetRect.parent as RectTransform;
        if (targetParentRect == null)
        {
            return _targetOriginalAnchoredPos;
        }

        // The button's rect center goes to world space, then screen space, then the target
        // parent's local space, so both positions share one coordinate frame.
        Vector3 selfCenterWorld = _selfRect.TransformPoint(_selfRect.rect.center);

        Camera uiCamera = GetUICamera(_selfRect);
        Vector2 localCenter;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            targetParentRect,
            RectTransformUtility.WorldToScreenPoint(uiCamera, selfCenterWorld),
            uiCamera,
            out localCenter);

        return localCenter;
    }

    private Camera GetUICamera(RectTransform rect)
    {
        Canvas canvas = rect.GetComponentInParent<Canvas>();
        if (canvas == null)
        {
            return null;
        }

        // Overlay canvases need a null camera for the screen-point conversions.
        if (canvas.renderMode == RenderMode.ScreenSpaceOverlay)
        {
            return null;
        }

        return canvas.worldCamera;
    }
}
