/*
 * Lets a UI element be dragged across its panel's canvas, optionally held inside a rectangle given
 * in the parent's local space. At drag start it records the offset between the element and the
 * pointer's world point so the element follows without jumping. It also turns off raycast blocking
 * so objects underneath can receive pointer events. OnEndDrag, or a left mouse release seen in the
 * update loop while still dragging, restores blocking and fires onDragEnd. When openInBounds is
 * set, enabling snaps the element inside the bounds, and moves that would leave a loosened version
 * of them are dropped.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ResumePlease.UI.Common
{
    /// <summary> 拖拽控制器 </summary>
    public class DragControllerUIComponent : GameUIComponentBhv, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler, IPointerDownHandler
    {
        private CanvasGroup canvasGroup;
        private Vector3 dragOffset;
        public bool openInBounds;
        /// <summary>
        /// Bounds rectangle in the parent's local space, because both bound checks first convert
        /// positions with transform.parent.InverseTransformPoint.
        /// </summary>
        private Rect dragBounds;
        public bool IsDragging
        {
            get;
            private set;
        }
        public Rect DragBounds
        {
            get => dragBounds;
            set
            {
                dragBounds = value;
                ClampToBounds(transform.position);
            }
        }
        public Action onDragEnd;
        public Action onDragStart;
        public Action onPointerDown;
        public override void OnCmpAwake()
        {
            // Reuses an existing CanvasGroup or adds one, since every drag toggles blocksRaycasts
            // on it.
            canvasGroup = GetComponent<CanvasGroup>();
            if (canvasGroup == null)
            {
                canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
        }

        public override void OnCmpEnable()
        {
            base.OnCmpEnable();
            // Makes the element hit-testable again even if it was disabled partway through a drag
            // while blocking was off.
            canvasGroup.blocksRaycasts = true;
            if (openInBounds)
            {
                transform.position = ClampToBounds(transform.position);
            }

        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            RectTransform canvasRectTransform = Panel.canvas.GetComponent<RectTransform>();
            // While dragged, the element no longer catches raycasts, so targets beneath it can
            // receive drop and hover events.
            canvasGroup.blocksRaycasts = false;
            Vector3 worldPoint;
            // A null camera converts the screen point as for a screen-space overlay canvas.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(canvasRectTransform, eventData.position, null, out worldPoint))
            {
                // Keeps the grab point under the pointer: an element at (100,50) grabbed at
                // (90,40) gets offset (10,10), so a later pointer at (200,100) places it at
                // (210,110).
                dragOffset = new Vector3(transform.position.x - worldPoint.x, transform.position.y - worldPoint.y, 0);
                transform.position = worldPoint + dragOffset;
            }
            IsDragging = true;
            onDragStart?.Invoke();
        }

        public void OnDrag(PointerEventData eventData)
        {
            RectTransform canvasRectTransform = Panel.canvas.GetComponent<RectTransform>();
            Vector3 worldPoint;
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(canvasRectTransform, eventData.position, null, out worldPoint))
            {
                Vector3 newPosition = worldPoint + dragOffset;
                // With openInBounds, a move whose target is outside the loosened bounds is skipped
                // entirely, so the element stays at its last accepted position instead of sliding
                // along the edge.
                if (!openInBounds || IsWithinBounds(newPosition))
                {
                    transform.position = newPosition;
                }
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            RecoverDragState();
        }

        public void OnDrop(PointerEventData eventData)
        {
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            onPointerDown?.Invoke();
        }

        /// <summary>
        /// Treats the position as the rect's centre and clamps it so the whole rect fits in
        /// dragBounds: with bounds x 0..500 and width 100, the centre is limited to 50..450, then
        /// converted back to world space.
        /// </summary>
        public Vector3 ClampToBounds(Vector3 position)
        {
            RectTransform rt;
            rt = GetComponent<RectTransform>();
            Vector3 fitFramePos = transform.parent.InverseTransformPoint(position);
            float halfWidth = rt.rect.width / 2f;
            float halfHeight = rt.rect.height / 2f;
            float xMin = dragBounds.xMin + halfWidth;
            float xMax = dragBounds.xMax - halfWidth;
            float yMax = dragBounds.yMax - halfHeight;
            float yMin = dragBounds.yMin + halfHeight;
            fitFramePos.x = Mathf.Clamp(fitFramePos.x, xMin, xMax);
            fitFramePos.y = Mathf.Clamp(fitFramePos.y, yMin, yMax);
            return transform.parent.TransformPoint(fitFramePos);
        }

        /// <summary>
        /// Looser than ClampToBounds: the bounds are widened on each side by four fifths of half
        /// the element's size, so with width 100 and bounds x 0..500 the centre is accepted from
        /// -40 to 540, keeping at least 10 units inside.
        /// </summary>
        private bool IsWithinBounds(Vector3 position)
        {
            RectTransform rt;
            rt = GetComponent<RectTransform>();
            Vector3 fitFramePos = transform.parent.InverseTransformPoint(position);
            float halfWidth = rt.rect.width / 2f * 4f / 5f;
            float halfHeight = rt.rect.height / 2f * 4f / 5f;
            float xMin = dragBounds.xMin - halfWidth;
            float xMax = dragBounds.xMax + halfWidth;
            float yMax = dragBounds.yMax + halfHeight;
            float yMin = dragBounds.yMin - halfHeight;
            return fitFramePos.x >= xMin && fitFramePos.x <= xMax && fitFramePos.y >= yMin && fitFramePos.y <= yMax;
        }
        
        public override void OnCmpUpdate()
        {
            base.OnCmpUpdate();
            // Ends the drag on a left mouse release seen here, independent of whether the event
            // system delivers OnEndDrag.
            if (IsDragging && Input.GetMouseButtonUp(0))
            {
                RecoverDragState();
            }
        }

        /// <summary>
        /// Shared end-of-drag path: clears the flag, restores hit-testing and notifies onDragEnd
        /// listeners.
        /// </summary>
        private void RecoverDragState()
        {
            IsDragging = false;
            canvasGroup.blocksRaycasts = true;
            onDragEnd?.Invoke();
        }
    }
}
