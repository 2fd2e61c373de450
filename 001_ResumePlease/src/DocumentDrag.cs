/*
 * Lets a UI element be dragged inside a canvas and, on release, checks whether it ended entirely
 * clear of a boundary rectangle. OnBeginDrag clears the outside flag and OnDrag moves the element
 * and recomputes the flag. OnEndDrag then either hides the document and shadow, fires the table
 * trigger, reports the drop position and snaps back, or only snaps back when returnWhenInside is
 * set.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class DocumentDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [Header("Boundary Settings")]
    public RectTransform boundaryArea; // 预设边界区域
    
    public bool returnWhenInside = true;
    private Vector2 originalPosition; // 物品的原始位置
    private bool isFullyOutside; // 物品是否完全脱离边界

    private RectTransform itemRect;


    public GameObject document;
    public GameObject shadow;

    public Animator Table;
    public event Action<Vector2> onDragEnd;
    private void Awake()
    {
        itemRect = GetComponent<RectTransform>();

        // This is captured once in Awake, so every snap-back returns to the position the element
        // had at load.
        originalPosition = itemRect.anchoredPosition; // 记录物品的原始位置
        
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isFullyOutside = false;
    }

    /// <summary>
    /// The screen-pixel delta is divided by the canvas scale factor to get canvas units. With
    /// scaleFactor 2, a 10-pixel move shifts anchoredPosition by 5.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        // 模拟物品跟随拖拽
        itemRect.anchoredPosition += eventData.delta / GetComponentInParent<Canvas>().scaleFactor;

        // 判断物品与边界的相交情况
        isFullyOutside = !IsRectOverlapping(itemRect, boundaryArea);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (isFullyOutside)
        {
            document.SetActive(false);
            shadow.SetActive(false);
            Table.SetTrigger("tableOut");
            
            // The position is read before the reset so that onDragEnd listeners get the drop
            // point, not the start point.
            Vector2 v = itemRect.anchoredPosition;
            onDragEnd?.Invoke(v);
            itemRect.anchoredPosition = originalPosition;
            
        }
        else if (returnWhenInside)
        {
            itemRect.anchoredPosition = originalPosition;
        }
    }

    // 判定两个 RectTransform 是否相交
    private bool IsRectOverlapping(RectTransform rectA, RectTransform rectB)
    {
        Rect rectAWorld = GetWorldRect(rectA);
        Rect rectBWorld = GetWorldRect(rectB);

        return rectAWorld.Overlaps(rectBWorld);
    }

    // 获取 RectTransform 的世界坐标 Rect
    private Rect GetWorldRect(RectTransform rectTransform)
    {
        // Builds an axis-aligned rect from the world pivot position. For example, width 100 at
        // lossy scale 1 with pivot x 0.5 at world x 300 spans x 250 to 350.
        Vector2 size = rectTransform.sizeDelta;
        Vector2 pivot = rectTransform.pivot;

        float width = size.x * rectTransform.lossyScale.x;
        float height = size.y * rectTransform.lossyScale.y;

        Vector3 position = rectTransform.position;
        float x = position.x - (width * pivot.x);
        float y = position.y - (height * pivot.y);

        return new Rect(x, y, width, height);
    }

    // 判断物品是否完全脱离边界
    public bool IsFullyOutsideBoundary => isFullyOutside;
}
