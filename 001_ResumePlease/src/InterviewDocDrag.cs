/*
 * Applies the same drag-and-return logic as HireHint, but driven by calls from other code instead
 * of pointer events. Calls must come in the order BeginDrag, then Drag any number of times, then
 * EndDrag, because BeginDrag is where boundaryArea is supplied. EndDrag reports through its out
 * parameter and onDragEnd whether the item ended fully outside the boundary, and hides the
 * document and shadow in that case.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

public class InterviewDocDrag : MonoBehaviour
{
    [Header("Boundary Settings")]
    private RectTransform boundaryArea;
    public bool returnWhenInside = true;
        
    private Vector2 originalPosition;
    private bool newIsFullyOutside;
    private RectTransform itemRect;
    public GameObject document;
    public GameObject shadow;

    /// <summary>
    /// Receives the release position and true when the item left the boundary, or originalPosition
    /// and false otherwise.
    /// </summary>
    public event Action<Vector2 , bool> onDragEnd;

    private void Awake()
    {
        itemRect = GetComponent<RectTransform>();
        originalPosition = itemRect.anchoredPosition;
    }
    
    public void BeginDrag(RectTransform boundaryArea)
    {
        this.boundaryArea = boundaryArea;
        newIsFullyOutside = false;
    }
    
    public void Drag(Vector2 delta)
    {
        // The delta is in screen pixels and is divided by the canvas scale to get anchored units.
        itemRect.anchoredPosition += delta / GetComponentInParent<Canvas>().scaleFactor;
            
        newIsFullyOutside = !IsRectOverlapping(itemRect, boundaryArea);
    }
    
    public void EndDrag(out bool outside)
    {
        if (newIsFullyOutside)
        {
            document.SetActive(false);
            shadow.SetActive(false);
                
            // Read before the snap-back so listeners get where the item was actually released.
            Vector2 releasePosition = itemRect.anchoredPosition;
            itemRect.anchoredPosition = originalPosition;
            outside = true;
                
            // 触发拖拽结束事件
            onDragEnd?.Invoke(releasePosition, true);
            
            Debug.Log("物品完全离开区域范围: true");
        }
        else
        {
            if (returnWhenInside)
            {
                itemRect.anchoredPosition = originalPosition;
                Debug.Log("物品仍在区域内，已返回原位: false");
            }
                
            // 触发拖拽结束事件，返回原位
            onDragEnd?.Invoke(originalPosition, false);
                
            outside = false;
        }
    }
    
    private bool IsRectOverlapping(RectTransform rectA, RectTransform rectB)
    {
        Rect worldRectA = GetWorldRect(rectA);
        Rect worldRectB = GetWorldRect(rectB);
        
        return worldRectA.Overlaps(worldRectB);
    }

    private Rect GetWorldRect(RectTransform rectTransform)
    {
        Vector2 size = rectTransform.sizeDelta;
        Vector2 pivot = rectTransform.pivot;
        
        float width = size.x * rectTransform.lossyScale.x;
        float height = size.y * rectTransform.lossyScale.y;
        
        Vector3 position = rectTransform.position;
        float x = position.x - width * pivot.x;
        float y = position.y - height * pivot.y;
        
        return new Rect(x, y, width, height);
    }

    public bool IsFullyOutsideBoundary => newIsFullyOutside;
}
