// Stand-in for UnityEngine.UI.ScrollRect: the content's anchoredPosition is the scroll state, read
// against the viewport's rect (content is the viewport's child). Drags move it, velocity carries it
// on with inertia, movementType keeps it in bounds, and a change raises onValueChanged in LateUpdate.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] private float m_Elasticity = 0.1f;
        [SerializeField] private bool m_Inertia = true;
        [SerializeField] private float m_DecelerationRate = 0.135f;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private Scrollbar m_VerticalScrollbar;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new();

        private Vector2 m_Velocity;
        private bool m_Dragging;
        private Vector2 m_PointerStartCursor;
        private Vector2 m_ContentStartPosition;
        private Rect m_ViewBounds, m_ContentBounds, m_PrevViewBounds, m_PrevContentBounds;
        private Vector2 m_PrevPosition;

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }
        public MovementType movementType { get => m_MovementType; set => m_MovementType = value; }
        public bool inertia { get => m_Inertia; set => m_Inertia = value; }
        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public Vector2 velocity { get => m_Velocity; set => m_Velocity = value; }

        public Scrollbar verticalScrollbar
        {
            get => m_VerticalScrollbar;
            set
            {
                if (m_VerticalScrollbar) m_VerticalScrollbar.onValueChanged.RemoveListener(SetVerticalNormalizedPosition);
                m_VerticalScrollbar = value;
                if (m_VerticalScrollbar && isActiveAndEnabled) m_VerticalScrollbar.onValueChanged.AddListener(SetVerticalNormalizedPosition);
            }
        }

        protected RectTransform viewRect => m_Viewport != null ? m_Viewport : (RectTransform)transform;

        public Vector2 normalizedPosition => new(horizontalNormalizedPosition, verticalNormalizedPosition);

        public float horizontalNormalizedPosition
        {
            get => GetNormalizedPosition(0);
            set => SetNormalizedPosition(value, 0);
        }

        public float verticalNormalizedPosition
        {
            get => GetNormalizedPosition(1);
            set => SetNormalizedPosition(value, 1);
        }

        protected virtual void SetVerticalNormalizedPosition(float value) => SetNormalizedPosition(value, 1);

        public virtual void StopMovement() => m_Velocity = Vector2.zero;

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_VerticalScrollbar) m_VerticalScrollbar.onValueChanged.AddListener(SetVerticalNormalizedPosition);
            UpdateBounds();
            UpdatePrevData();
        }

        protected override void OnDisable()
        {
            if (m_VerticalScrollbar) m_VerticalScrollbar.onValueChanged.RemoveListener(SetVerticalNormalizedPosition);
            m_Dragging = false;
            m_Velocity = Vector2.zero;
            base.OnDisable();
        }

        private static float Get(Vector2 v, int axis) => axis == 0 ? v.x : v.y;

        private static Vector2 With(Vector2 v, int axis, float value) => axis == 0 ? new Vector2(value, v.y) : new Vector2(v.x, value);

        private float GetNormalizedPosition(int axis)
        {
            UpdateBounds();
            float contentSize = Get(m_ContentBounds.size, axis), viewSize = Get(m_ViewBounds.size, axis);
            float contentMin = Get(m_ContentBounds.min, axis), viewMin = Get(m_ViewBounds.min, axis);
            if (contentSize <= viewSize || Mathf.Approximately(contentSize, viewSize))
                return viewMin > contentMin ? 1 : 0;
            return (viewMin - contentMin) / (contentSize - viewSize);
        }

        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null) return;
            UpdateBounds();
            float hiddenLength = Get(m_ContentBounds.size, axis) - Get(m_ViewBounds.size, axis);
            float contentMin = Get(m_ViewBounds.min, axis) - value * hiddenLength;
            var anchored = m_Content.anchoredPosition;
            float newPosition = Get(anchored, axis) + contentMin - Get(m_ContentBounds.min, axis);
            if (Mathf.Abs(Get(anchored, axis) - newPosition) > 0.01f)
            {
                m_Content.anchoredPosition = With(anchored, axis, newPosition);
                m_Velocity = With(m_Velocity, axis, 0);
                UpdateBounds();
            }
        }

        /// <summary>The view's rect, and the content's rect in the view's space (at least view-sized).</summary>
        protected void UpdateBounds()
        {
            m_ViewBounds = viewRect.rect;
            if (m_Content == null)
            {
                m_ContentBounds = default;
                return;
            }
            Vector2 size = m_Content.rect.size, pivot = m_Content.pivot;
            Vector2 anchor = m_Content.anchorMin + Vector2.Scale(m_Content.anchorMax - m_Content.anchorMin, pivot);
            // Places the content from its anchors as an unrotated, unscaled child of the view,
            // whereas Unity transforms the content's world corners into the view's space.
            Vector2 pivotPoint = m_ViewBounds.min + Vector2.Scale(anchor, m_ViewBounds.size) + m_Content.anchoredPosition;
            Vector2 min = pivotPoint - Vector2.Scale(pivot, size);
            // content smaller than the view counts as view-sized, grown around its pivot
            Vector2 excess = m_ViewBounds.size - size;
            if (excess.x > 0) { min.x -= excess.x * pivot.x; size.x = m_ViewBounds.width; }
            if (excess.y > 0) { min.y -= excess.y * pivot.y; size.y = m_ViewBounds.height; }
            m_ContentBounds = new Rect(min, size);
        }

        private Vector2 CalculateOffset(Vector2 delta)
        {
            var offset = Vector2.zero;
            if (m_MovementType == MovementType.Unrestricted) return offset;
            Vector2 min = m_ContentBounds.min + delta, max = m_ContentBounds.max + delta;
            if (m_Horizontal)
            {
                float minOffset = m_ViewBounds.xMin - min.x, maxOffset = m_ViewBounds.xMax - max.x;
                if (minOffset < -0.001f) offset.x = minOffset;
                else if (maxOffset > 0.001f) offset.x = maxOffset;
            }
            if (m_Vertical)
            {
                float minOffset = m_ViewBounds.yMin - min.y, maxOffset = m_ViewBounds.yMax - max.y;
                if (maxOffset > 0.001f) offset.y = maxOffset;
                else if (minOffset < -0.001f) offset.y = minOffset;
            }
            return offset;
        }

        private static float RubberDelta(float overStretching, float viewSize) =>
            (1 - 1 / (Mathf.Abs(overStretching) * 0.55f / viewSize + 1)) * viewSize * Mathf.Sign(overStretching);

        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            var anchored = m_Content.anchoredPosition;
            if (!m_Horizontal) position.x = anchored.x;
            if (!m_Vertical) position.y = anchored.y;
            if (position != anchored)
            {
                m_Content.anchoredPosition = position;
                UpdateBounds();
            }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            UpdateBounds();
            m_PointerStartCursor = eventData.position;
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
            UpdateBounds();
            // The pointer's screen-space movement is added to the content position as it is, so
            // drags follow screen pixels whatever the canvas scale, whereas Unity first converts
            // both pointer positions into the viewport's local space.
            Vector2 position = m_ContentStartPosition + (eventData.position - m_PointerStartCursor);
            Vector2 offset = CalculateOffset(position - m_Content.anchoredPosition);
            position += offset;
            if (m_MovementType == MovementType.Elastic)
            {
                if (offset.x != 0) position.x -= RubberDelta(offset.x, m_ViewBounds.width);
                if (offset.y != 0) position.y -= RubberDelta(offset.y, m_ViewBounds.height);
            }
            SetContentAnchoredPosition(position);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Dragging = false;
        }

        protected virtual void LateUpdate()
        {
            if (m_Content == null) return;
            UpdateBounds();
            float dt = Time.unscaledDeltaTime;
            Vector2 offset = CalculateOffset(Vector2.zero);
            if (!m_Dragging && dt > 0 && (offset != Vector2.zero || m_Velocity != Vector2.zero))
            {
                Vector2 position = m_Content.anchoredPosition;
                for (int axis = 0; axis < 2; axis++)
                {
                    float v = Get(m_Velocity, axis), off = Get(offset, axis);
                    if (m_MovementType == MovementType.Elastic && off != 0)
                    {
                        // spring back toward the bound
                        position = With(position, axis, Get(position, axis) + off * Mathf.Clamp01(dt / Mathf.Max(m_Elasticity, 0.0001f)));
                        v = 0;
                    }
                    else if (m_Inertia)
                    {
                        v *= Mathf.Pow(m_DecelerationRate, dt);
                        if (Mathf.Abs(v) < 1) v = 0;
                        position = With(position, axis, Get(position, axis) + v * dt);
                    }
                    else v = 0;
                    m_Velocity = With(m_Velocity, axis, v);
                }
                if (m_MovementType == MovementType.Clamped)
                    position += CalculateOffset(position - m_Content.anchoredPosition);
                SetContentAnchoredPosition(position);
            }
            if (m_Dragging && m_Inertia && dt > 0)
            {
                Vector2 newVelocity = (m_Content.anchoredPosition - m_PrevPosition) / dt;
                m_Velocity = Vector2.Lerp(m_Velocity, newVelocity, dt * 10);
            }
            if (m_ViewBounds.min != m_PrevViewBounds.min || m_ViewBounds.size != m_PrevViewBounds.size ||
                m_ContentBounds.min != m_PrevContentBounds.min || m_ContentBounds.size != m_PrevContentBounds.size ||
                m_Content.anchoredPosition != m_PrevPosition)
            {
                UpdateScrollbars(offset);
                m_OnValueChanged.Invoke(normalizedPosition);
                UpdatePrevData();
            }
        }

        private void UpdateScrollbars(Vector2 offset)
        {
            // Only a vertical scrollbar is updated here, whereas Unity's ScrollRect updates a
            // horizontal one the same way.
            if (!m_VerticalScrollbar) return;
            m_VerticalScrollbar.size = m_ContentBounds.height > 0 ? Mathf.Clamp01((m_ViewBounds.height - Mathf.Abs(offset.y)) / m_ContentBounds.height) : 1;
            m_VerticalScrollbar.value = verticalNormalizedPosition;
        }

        private void UpdatePrevData()
        {
            m_PrevPosition = m_Content != null ? m_Content.anchoredPosition : Vector2.zero;
            m_PrevViewBounds = m_ViewBounds;
            m_PrevContentBounds = m_ContentBounds;
        }
    }
}
