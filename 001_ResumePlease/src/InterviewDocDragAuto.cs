/*
 * Relays this object's pointer drag callbacks to an InterviewDocDrag, passing boundaryArea at drag
 * start and each pointer delta while dragging. The inside result reported at drag end is
 * discarded.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

public class InterviewDocDragAuto : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public RectTransform boundaryArea;

    public InterviewDocDrag interviewDocDrag;

    private void Awake()
    {
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        interviewDocDrag.BeginDrag(boundaryArea);
    }

    public void OnDrag(PointerEventData eventData)
    {
        interviewDocDrag.Drag(eventData.delta);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        interviewDocDrag.EndDrag(out _);
    }
}
