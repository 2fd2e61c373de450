/*
 * Implements a trash drop zone for CV documents with a two-click flow. The first TrashClick slides
 * the bin out and sets Trashing. While the bin is out, pointer enter with a dragged CV tests
 * overlap with this object's rect and shows the hint, and an overlapping drop arms trashConfirm.
 * The second TrashClick slides the bin back, clears the hint and confirm visuals, and raises
 * onConfirm if armed or onCancel otherwise. OnItemEntered and OnItemDropped pass the overlap
 * result and the item to listeners.
 */
using System;
using ResumePlease.Interview.Document.Bhv;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

public class TrashBtn : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IDropHandler
{
    public Animator TrashAnimator;
    public GameObject TrashHint;
    public GameObject TrashConfirm;
    public GameObject TrashOpen;

    public InterviewDocDragAuto interviewDocDrag;

    /// <summary>
    /// True between the first and second TrashClick; enter handling and arming trashConfirm both
    /// require it.
    /// </summary>
    private bool Trashing;


    private bool                  isItemInside;    // 当前物品是否在边界内
    private CVDocumentBhv          currentDraggedItem; // 当前拖动的物品

    [Header("Settings")]
    public  bool returnOnSuccessDrop = true;

    public bool trashConfirm;

    public void Awake()
    {
        Trashing = false;
        TrashHint.SetActive(false);
        TrashConfirm.SetActive(false);
    }

    // IPointerEnterHandler
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (Trashing)
        {
            // Only drags carrying a CVDocumentBhv count; plain hovers and other dragged objects
            // are ignored.
            var item = eventData.pointerDrag?.GetComponent<CVDocumentBhv>();
            if (item == null)
            {
                return;
            }

            currentDraggedItem = item;

            // 判定物品是否曾经接触边界
            isItemInside = IsBoundaryContact(item.GetComponent<RectTransform>());
            OnItemEntered?.Invoke(isItemInside, item); // 将接触状态传递出去
            if (Trashing)
            {
                TrashHint.SetActive(isItemInside);
                TrashOpen.SetActive(!isItemInside);
            }
            Debug.Log("物品接触区域: " + isItemInside);
        }
    }

    // IPointerExitHandler
    public void OnPointerExit(PointerEventData eventData)
    {
        var item = eventData.pointerDrag?.GetComponent<CVDocumentBhv>();

        if (item == null)
        {
            return;
        }

        // Leaving clears the inside flag and restores the open icon regardless of the Trashing
        // state.
        isItemInside = false;

        OnItemEntered?.Invoke(false, item); // 将接触状态传递出去
        TrashHint.SetActive(false);

        TrashOpen.SetActive(true);
        Debug.Log("物品离开区域: false");
    }

    // IDropHandler
    public void OnDrop(PointerEventData eventData)
    {
        var item = eventData.pointerDrag?.GetComponent<CVDocumentBhv>();

        if (item == null)
        {
            return;
        }

        // 判定物品是否曾经接触边界
        var isContact = IsBoundaryContact(item.GetComponent<RectTransform>());
        OnItemDropped?.Invoke(isContact, item); // 将接触状态传递出去

        TrashConfirm.SetActive(isContact);
        TrashHint.SetActive(false);

        // A drop arms trashConfirm only if the CV overlaps this rect while the bin is out; a drop
        // while the bin is in leaves the confirm visual off.
        trashConfirm = isContact && Trashing;

        TrashConfirm.SetActive(trashConfirm);
        Debug.Log("物品放下时接触区域: " + isContact);
    }

    // 判定物品是否曾经接触边界的逻辑
    private bool IsBoundaryContact(RectTransform item)
    {
        if (item == null)
        {
            return false;
        }

        Rect itemRect = GetWorldRect(item);
        Rect taskBoardRect = GetWorldRect(GetComponent<RectTransform>());

        // Uses the same positive-area test: item y 0 to 50 against zone y 50 to 120 overlaps by 0,
        // so the result is false.
        float xOverlap = Mathf.Max(0, Mathf.Min(itemRect.xMax, taskBoardRect.xMax) - Mathf.Max(itemRect.xMin, taskBoardRect.xMin));
        float yOverlap = Mathf.Max(0, Mathf.Min(itemRect.yMax, taskBoardRect.yMax) - Mathf.Max(itemRect.yMin, taskBoardRect.yMin));
        return xOverlap * yOverlap > 0;
    }

    // 获取 RectTransform 的世界坐标 Rect
    private Rect GetWorldRect(RectTransform rectTransform)
    {
        Vector2 size = rectTransform.sizeDelta;
        Vector2 pivot = rectTransform.pivot;

        float width = size.x * rectTransform.lossyScale.x;
        float height = size.y * rectTransform.lossyScale.y;

        Vector3 position = rectTransform.position;
        float x = position.x - (width * pivot.x);
        float y = position.y - (height * pivot.y);

        return new Rect(x, y, width, height);
    }

    // 定义物品是否在边界区域内事件
    public delegate void DropZoneEvent(bool isInside, CVDocumentBhv item);
    public event DropZoneEvent OnItemEntered;
    public event DropZoneEvent OnItemDropped;

    // 公共属性，返回物品是否在边界区域内
    public bool IsItemInside => isItemInside;
    public CVDocumentBhv CurrentDraggedItem => currentDraggedItem;

    public event Action onConfirm;
    public event Action onCancel;

    /// <summary>
    /// The second click always sends the bin back and clears Trashing, choosing onConfirm or
    /// onCancel from whether a qualifying drop armed trashConfirm.
    /// </summary>
    public void TrashClick()
    {
        if (!Trashing)
        {
            TrashAnimator.SetTrigger("TrashOut");
            Trashing = true;
        }
        else if (Trashing)
        {
            if (trashConfirm)
            {
                TrashOpen.SetActive(true);
                TrashAnimator.SetTrigger("TrashBack");
                TrashHint.SetActive(false);
                TrashConfirm.SetActive(false);
                Trashing      = false;
                trashConfirm = false;
                onConfirm?.Invoke();
            }
            else
            {
                TrashOpen.SetActive(true);
                TrashAnimator.SetTrigger("TrashBack");
                TrashHint.SetActive(false);
                TrashConfirm.SetActive(false);
                Trashing = false;
                onCancel?.Invoke();
            }
        }
    }
}
