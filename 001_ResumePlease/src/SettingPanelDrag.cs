/*
 * Lets a UI panel be dragged with the pointer, optionally kept inside another RectTransform. Awake
 * finds the parent Canvas and picks the camera for screen-to-world conversion, which is null for
 * Screen Space Overlay. OnPointerDown stores the offset between the panel's position and the
 * pointer's world point. OnDrag reapplies that offset on each move, so the panel keeps its grip
 * point instead of snapping its pivot to the pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SettingPanelDrag : MonoBehaviour, IPointerDownHandler, IDragHandler
{
    private RectTransform rectTransform;
    private Canvas canvas;
    private Vector3 offset;
    private Camera uiCamera;

    // 限位矩形（世界矩形）
    [SerializeField] private RectTransform limitRect;

    // 缓存角点，避免GC
    private readonly Vector3[] _limitCornersCache = new Vector3[4];

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        canvas = GetComponentInParent<Canvas>();
        if (canvas != null)
        {
            uiCamera = canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
        }
        else
        {
            Debug.LogError("Canvas not found in parent hierarchy.");
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (uiCamera == null && canvas.renderMode != RenderMode.ScreenSpaceOverlay)
        {
            Debug.LogError("UI Camera is not set for non-ScreenSpaceOverlay mode.");
            return;
        }

        Vector3 globalMousePos;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, eventData.position, uiCamera, out globalMousePos);
        // Example: panel at (500,300), pointer at (520,310) gives offset (-20,-10); dragging the
        // pointer to (600,400) then moves the panel to (580,390).
        offset = rectTransform.position - globalMousePos;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (uiCamera == null && canvas.renderMode != RenderMode.ScreenSpaceOverlay)
        {
            return;
        }

        // If the pointer can't be mapped onto the panel's plane, this frame's move is skipped.
        if (!RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, eventData.position, uiCamera, out var globalMousePos))
        {
            return;
        }

        var newPos = globalMousePos + offset;

        // 若设置了限位矩形，则对“目标中心点”进行夹取
        if (limitRect != null)
        {
            newPos = ClampCenterToLimitRect(newPos);
        }

        rectTransform.position = newPos;
    }

    /// <summary>
    /// 使用世界矩形角点进行轴对齐夹取：保证拖动后的中心点始终位于限位矩形内。
    /// </summary>
    private Vector3 ClampCenterToLimitRect(Vector3 targetWorldPos)
    {
        // 获取 limitRect 的世界角点
        limitRect.GetWorldCorners(_limitCornersCache);
        // 典型顺序：0=左下, 1=左上, 2=右上, 3=右下（在Canvas空间）
        float minX = _limitCornersCache[0].x;
        // Corners 0 and 2 give the minimum and maximum only while limitRect is unrotated. Example:
        // corners (100,50) and (900,650) clamp a target of (950,20) to (900,50).
        float maxX = _limitCornersCache[2].x;
        float minY = _limitCornersCache[0].y;
        float maxY = _limitCornersCache[2].y;

        // 仅夹取中心点到矩形内部
        float clampedX = Mathf.Clamp(targetWorldPos.x, minX, maxX);
        float clampedY = Mathf.Clamp(targetWorldPos.y, minY, maxY);

        return new Vector3(clampedX, clampedY, targetWorldPos.z);
    }
}
