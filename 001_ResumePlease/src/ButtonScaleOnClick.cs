/*
 * Shrinks one or two target RectTransforms to 90% of their starting scale while a left press that
 * began inside this object's rect is held, and restores them on release. Update polls input every
 * frame and hit-tests the pointer against this object's own RectTransform instead of relying on UI
 * events. The isScaling flag ties press to release, so a release only resets scale after a press
 * that landed inside the area.
 */
using UnityEngine;

public class ButtonScaleOnClick : MonoBehaviour
{
    [SerializeField] private RectTransform target1; // 目标对象 1
    [SerializeField] private RectTransform target2; // 目标对象 2（如果只用 target1，可以留空）

    private RectTransform clickableArea;
    /// <summary>
    /// Captured once in Start, and both scaling and reset start from these values. A 1.0 scale
    /// therefore goes to 0.9 and back to 1.0, and never compounds to 0.81.
    /// </summary>
    private Vector3 originalScale1;
    private Vector3 originalScale2;
    private bool isScaling = false;

    private void Start()
    {
        clickableArea = GetComponent<RectTransform>();
        if (clickableArea == null)
        {
            Debug.LogError("ScaleOnClick: 该 GameObject 没有 RectTransform 组件！");
            return;
        }

        if (target1 != null)
        {
            originalScale1 = target1.localScale;
        }

        if (target2 != null)
        {
            originalScale2 = target2.localScale;
        }
    }

    private void Update()
    {
        if (InputCompat.LeftClickDown())
        {
            if (IsMouseOverArea())
            {
                ApplyScale(0.9f);
                isScaling = true;
            }
        }
        else if (Input.GetMouseButtonUp(0) && isScaling)
        {
            ResetScale();
            isScaling = false;
        }
    }

    private bool IsMouseOverArea()
    {
        Vector2 localMousePosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(clickableArea, InputCompat.PointerPos(), null, out localMousePosition);
        return clickableArea.rect.Contains(localMousePosition);
    }

    private void ApplyScale(float scaleFactor)
    {
        if (target1 != null)
        {
            target1.localScale = originalScale1 * scaleFactor;
        }

        if (target2 != null)
        {
            target2.localScale = originalScale2 * scaleFactor;
        }
    }

    private void ResetScale()
    {
        if (target1 != null)
        {
            target1.localScale = originalScale1;
        }

        if (target2 != null)
        {
            target2.localScale = originalScale2;
        }
    }
}
