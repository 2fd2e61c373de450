/*
 * Makes this item draggable by the pointer and checks it against boundaryArea. When a drag ends
 * with no overlap, the item snaps back, the document and shadow are hidden and DocumentReturn
 * becomes true. When it ends still overlapping, it snaps back only if returnWhenInside is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HireHint : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [Header("Boundary Settings")]
    public RectTransform boundaryArea;
    public bool returnWhenInside = true;
    
    private Vector2 originalPosition;
    private bool isFullyOutside = false;
    private RectTransform itemRect;
    public GameObject document;
    public GameObject shadow;

    public bool DocumentReturn;
    
    private void Awake()
    {
        itemRect = GetComponent<RectTransform>();
        // Captured once; every snap-back goes to this position.
        originalPosition = itemRect.anchoredPosition;

        DocumentReturn = false;
    }
    
    public void OnBeginDrag(PointerEventData eventData)
    {
        isFullyOutside = false;
    }
    
    public void OnDrag(PointerEventData eventData)
    {
        // Converts the screen-pixel delta to canvas units. Example: scaleFactor 2 and a 10-pixel
        // move shift the item by 5 units.
        itemRect.anchoredPosition += eventData.delta / GetComponentInParent<Canvas>().scaleFactor;
        
        // Recomputed on every drag event, so only the last position counts at drag end.
        isFullyOutside = !IsRectOverlapping(itemRect, boundaryArea);
    }
    
    public void OnEndDrag(PointerEventData eventData)
    {
        if (isFullyOutside)
        {
            itemRect.anchoredPosition = originalPosition;
            document.SetActive(false);
            shadow.SetActive(false);
            // Set to false only in Awake and true here, so it stays true until other code clears
            // it.
            DocumentReturn = true;
            Debug.Log("物品完全离开区域范围: true");
        }
        else
        {
            if (returnWhenInside)
            {
                itemRect.anchoredPosition = originalPosition;
                Debug.Log("物品仍在区域内，已返回原位: false");
            }
        }
    }
    
    private bool IsRectOverlapping(RectTransform rectA, RectTransform rectB)
    {
        Rect worldRectA = GetWorldRect(rectA);
        Rect worldRectB = GetWorldRect(rectB);
        
        // Rect.Overlaps uses strict comparisons, so merely touching edges count as outside.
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
    

    public bool IsFullyOutsideBoundary => isFullyOutside;
}
