/*
 * Combines a drop zone for CVDocumentBhv items with a hire toggle. HireClick enters hiring mode.
 * While hiring, dragging a document over the zone shows HireHint when its rectangle truly
 * overlaps, and dropping an overlapping document arms hireConfirm. The next HireClick raises
 * onConfirm if armed and onCancel otherwise, then leaves hiring mode. OnItemEntered and
 * OnItemDropped report the overlap to listeners whether or not hiring mode is on.
 */
using System;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class HireBtn : MonoBehaviour, IPointerEnterHandler , IPointerExitHandler , IDropHandler
{
    public event DropZoneEvent OnItemEntered;
    public event DropZoneEvent OnItemDropped;

    public Animator HireAnimator;
    public GameObject HireHint;
    public GameObject HireConfirm;
    public GameObject Open;
    public InterviewDocDragAuto interviewDocDrag;
    
    /// <summary>
    /// Receives whether the item's rectangle overlaps this zone, together with the dragged
    /// document.
    /// </summary>
    public delegate void DropZoneEvent(bool isInside , CVDocumentBhv item);
    
    [Header("Settings")]
    public bool returnOnSuccessDrop = true;
    
    /// <summary>
    /// Hiring mode; it is set by the first HireClick and cleared by the next one.
    /// </summary>
    private bool Hiring;
    
    private bool isItemInside = false;
    private CVDocumentBhv currentDraggedItem;
    
    /// <summary>
    /// Armed only by a drop that overlaps while hiring; cleared when the confirm path runs.
    /// </summary>
    public bool hireConfirm = false;

    public event Action onConfirm;
    public event Action onCancel;

    public void Awake()
    {
        Hiring = false;
        // HireHint, HireConfirm, Open and HireAnimator are used without null checks and must be
        // assigned.
        HireHint.SetActive(false);
        HireConfirm.SetActive(false);
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        // pointerDrag is null when nothing is being dragged, so these handlers react only while a
        // CVDocumentBhv is dragged.
        CVDocumentBhv draggedItem = eventData.pointerDrag?.GetComponent<CVDocumentBhv>();
        
        if (draggedItem == null) return;
        
        currentDraggedItem = draggedItem;
        RectTransform draggableItem = draggedItem.GetComponent<RectTransform>();
        
        // The pointer entering does not imply overlap; the rectangle test decides.
        isItemInside = IsBoundaryContact(draggableItem);
        OnItemEntered?.Invoke(isItemInside, draggedItem);
        
        // Hint and Open are swapped only in hiring mode, while exit resets them in any mode.
        if (Hiring)
        {
            HireHint.SetActive(isItemInside);
            Open.SetActive(!isItemInside);
        }
        
        Debug.Log($"物品接触区域: {isItemInside}");
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        CVDocumentBhv draggedItem = eventData.pointerDrag?.GetComponent<CVDocumentBhv>();
        
        if (draggedItem == null) return;
        
        isItemInside = false;
        OnItemEntered?.Invoke(false, draggedItem);
        
        HireHint.SetActive(false);
        Open.SetActive(true);
        
        Debug.Log("物品离开区域: false");
    }

    public void OnDrop(PointerEventData eventData)
    {
        
        CVDocumentBhv draggedItem = eventData.pointerDrag?.GetComponent<CVDocumentBhv>();
        
        if (draggedItem == null) return;
        
        RectTransform draggableItem = draggedItem.GetComponent<RectTransform>();
        bool isContact = IsBoundaryContact(draggableItem);
        
        // 触发物品放下事件
        OnItemDropped?.Invoke(isContact, draggedItem);
        
        HireConfirm.SetActive(isContact);
        HireHint.SetActive(false);
        // The final state is that HireConfirm is visible only when hiring and the drop overlapped.
        HireConfirm.SetActive(Hiring && isContact);
        hireConfirm = Hiring && isContact;

        Debug.Log($"物品放下时接触区域: {isContact}");
    }

    

    // 完美矩形边界判定
    bool IsBoundaryContact(RectTransform item)
    {
        // Requires a positive overlap area; rectangles that only share an edge give false.
        if (item == null) return false;

        Rect itemRect = GetWorldRect(item);
        Rect boundaryRect = GetWorldRect(GetComponent<RectTransform>());

        float overlapXMin = Mathf.Max(itemRect.xMin, boundaryRect.xMin);
        float overlapXMax = Mathf.Min(itemRect.xMax, boundaryRect.xMax);
        float overlapYMin = Mathf.Max(itemRect.yMin, boundaryRect.yMin);
        float overlapYMax = Mathf.Min(itemRect.yMax, boundaryRect.yMax);

        return overlapXMin < overlapXMax && overlapYMin < overlapYMax;
    }

    /// <summary>
    /// Builds an axis-aligned world rectangle from sizeDelta × lossyScale, offset by the pivot;
    /// rotation is ignored. Example: size 200×100, scale 0.5, pivot (0.5, 0.5), position (400, 300)
    /// gives x 350, y 275, width 100, height 50.
    /// </summary>
    Rect GetWorldRect(RectTransform rectTransform)
    {
        Vector2 size = rectTransform.sizeDelta;
        Vector2 pivot = rectTransform.pivot;

        float w = size.x * rectTransform.lossyScale.x;
        float h = size.y * rectTransform.lossyScale.y;
        Vector3 pos = rectTransform.position;

        return new Rect(
            pos.x - w * pivot.x,
            pos.y - h * pivot.y,
            w, h
        );
    }

    public void HireClick()
    {
        if (!Hiring)
        {
            HireAnimator.SetTrigger("HireClicked");
            Hiring = true;
        }
        // Cancel
        else if (Hiring)
        {
            // Both branches restore Open and the animator and leave hiring mode; only the event
            // raised differs.
            if (hireConfirm)
            {
                Open.SetActive(true);
                HireAnimator.SetTrigger("HireBack");
                HireHint.SetActive(false);
                HireConfirm.SetActive(false);
                Hiring = false;
                hireConfirm = false;
                onConfirm?.Invoke();
            }
            else
            {
                Open.SetActive(true);
                HireAnimator.SetTrigger("HireBack");
                HireHint.SetActive(false);
                HireConfirm.SetActive(false);
                Hiring = false;
                onCancel?.Invoke();
                
            }
        }
    }

    
    public bool IsItemInside => isItemInside;
    
    public CVDocumentBhv CurrentDraggedItem => currentDraggedItem;
}
