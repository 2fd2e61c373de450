/*
 * Lets a UI shortcut be dragged with the left mouse button as a half-transparent copy, then drops
 * the real shortcut onto a grid cell inside an allowed area and away from other shortcuts. A
 * pointer-down arms the drag. OnBeginDrag builds the copy and records where the pointer grabbed
 * it, and OnDrag moves and clamps the copy. OnEndDrag snaps the position to the grid, keeps the
 * cell inside bounds, searches outward for a free cell, moves the shortcut there and destroys the
 * copy. A static registry of enabled instances lets each one test its target cell against the
 * others under the same parent, and listeners follow the drag through DragMoved and DragEnded,
 * which carry a screen-space point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class A02ComputerDrag : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerUpHandler, IInitializePotentialDragHandler
{
    [Header("Drag Objects")]
    [SerializeField] private RectTransform gameobjectShortCut;

    [Header("Raycast / Camera")]
    [SerializeField] private Canvas canvas;

    [Header("Snap Grid")]
    [SerializeField] private float gridSize = 100f;

    [Header("Drag Preview")]
    [SerializeField] private float dragPreviewAlpha = 0.5f;
    /// <summary>
    /// How many square rings around the target cell the free-cell search tries before giving up.
    /// </summary>
    [SerializeField] private int searchRingCount = 10;

    [Header("Snap Range")]
    [SerializeField] private RectTransform snapArea;

    [Header("Overlap Limit")]
    [SerializeField] private float minHorizontalSpacing = 200f;
    [SerializeField] private float minVerticalSpacing = 200f;

    /// <summary>
    /// Shared by every instance: each adds itself on enable and removes itself on disable, so the
    /// overlap test only sees enabled shortcuts.
    /// </summary>
    private static readonly List<A02ComputerDrag> AllDrags = new List<A02ComputerDrag>();

    /// <summary>
    /// Null for a ScreenSpaceOverlay canvas, which is the camera value RectTransformUtility expects
    /// for that mode.
    /// </summary>
    private Camera _uiCamera;
    private bool _dragging;
    /// <summary>
    /// Set by an accepted left-button press and required by OnBeginDrag, so a drag only starts from
    /// a press this component took.
    /// </summary>
    private bool _pointerDown;

    private RectTransform _shortcutParent;
    /// <summary>
    /// Offset from the pointer to the shortcut at grab time, so the copy does not jump to sit under
    /// the pointer.
    /// </summary>
    private Vector2 _dragOffsetLocal;

    /// <summary>
    /// The copy exists only between OnBeginDrag and the end of the drag; DestroyDragProxy clears
    /// these references together.
    /// </summary>
    private RectTransform _dragProxy;
    private Image _dragProxyImage;
    private CanvasGroup _dragProxyGroup;
    private Image _sourceImage;

    public event Action<A02ComputerDrag, Vector2> DragMoved;
    public event Action<A02ComputerDrag, Vector2> DragEnded;

    public RectTransform ShortcutRect => gameobjectShortCut;
    public bool IsDragging => _dragging;

    /// <summary>
    /// Follows the copy while one exists, otherwise the shortcut itself; it is zero only when
    /// neither is set.
    /// </summary>
    public Vector2 CurrentScreenPoint
    {
        get
        {
            if (_dragProxy != null)
                return WorldToScreenPoint(_dragProxy.position);

            if (gameobjectShortCut != null)
                return WorldToScreenPoint(gameobjectShortCut.position);

            return Vector2.zero;
        }
    }

    private void OnEnable()
    {
        // The Contains check keeps a repeated enable from adding a duplicate entry.
        if (!AllDrags.Contains(this))
            AllDrags.Add(this);
    }

    private void OnDisable()
    {
        AllDrags.Remove(this);
    }

    private void Awake()
    {
        if (!gameobjectShortCut) gameobjectShortCut = GetComponent<RectTransform>();
        if (!canvas) canvas = GetComponentInParent<Canvas>();

        _uiCamera = (canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay)
            ? canvas.worldCamera
            : null;

        if (gameobjectShortCut)
        {
            _sourceImage = gameobjectShortCut.GetComponent<Image>();
            // Falls back to the first Image found in the children, so the copy can still show the
            // shortcut's sprite.
            if (_sourceImage == null)
                _sourceImage = gameobjectShortCut.GetComponentInChildren<Image>();
        }
    }

    public void OnInitializePotentialDrag(PointerEventData eventData)
    {
        // Keeps the EventSystem drag threshold, so a press that barely moves stays a click and no
        // copy is made.
        eventData.useDragThreshold = true;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!gameobjectShortCut || !canvas) return;
        if (eventData.button != PointerEventData.InputButton.Left) return;

        // All positions here are in the parent's local space; a shortcut whose parent is not a
        // RectTransform is never armed.
        _shortcutParent = gameobjectShortCut.parent as RectTransform;
        if (_shortcutParent == null) return;

        _pointerDown = true;
        _dragging = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!_pointerDown || !gameobjectShortCut || !canvas) return;
        if (eventData.button != PointerEventData.InputButton.Left) return;

        // The parent is read again in case the shortcut changed parent between the press and the
        // drag.
        _shortcutParent = gameobjectShortCut.parent as RectTransform;
        if (_shortcutParent == null) return;

        _dragging = true;

        CreateDragProxy();

        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(
            _shortcutParent,
            eventData.position,
            _uiCamera,
            out Vector2 localPointerPos))
        {
            // Subtracting the local pointer from anchoredPosition gives the grab offset. Example:
            // a shortcut at (200,100) and a pointer at (230,80) give (-30,20), so a later pointer
            // at (400,300) places the copy at (370,320). Any constant gap between the two
            // coordinate origins cancels when OnDrag adds the offset back.
            _dragOffsetLocal = gameobjectShortCut.anchoredPosition - localPointerPos;
            _dragProxy.anchoredPosition = gameobjectShortCut.anchoredPosition;
        }

        // Reports the start position so listeners can react before the first move.
        DragMoved?.Invoke(this, CurrentScreenPoint);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!_dragging || !_dragProxy || _shortcutParent == null) return;

        // A pointer that cannot be mapped into the parent plane leaves the copy where it was for
        // this event.
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(
            _shortcutParent,
            eventData.position,
            _uiCamera,
            out Vector2 localPointerPos))
        {
            return;
        }

        Vector2 desiredLocalPos = localPointerPos + _dragOffsetLocal;
        // During the drag the copy is only clamped to the allowed area, not snapped, so it moves
        // smoothly.
        desiredLocalPos = ClampPreviewToArea(desiredLocalPos);
        _dragProxy.anchoredPosition = desiredLocalPos;

        DragMoved?.Invoke(this, CurrentScreenPoint);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!_dragging || !gameobjectShortCut) return;

        _dragging = false;
        _pointerDown = false;

        Vector2 desiredLocalPos;

        // The copy's position is the preferred drop point; the pointer position, and after that
        // the current spot, are used only when no copy exists.
        if (_dragProxy != null)
        {
            desiredLocalPos = _dragProxy.anchoredPosition;
        }
        else if (_shortcutParent != null &&
                 RectTransformUtility.ScreenPointToLocalPointInRectangle(
                     _shortcutParent,
                     eventData.position,
                     _uiCamera,
                     out Vector2 localPointerPos))
        {
            desiredLocalPos = localPointerPos;
        }
        else
        {
            desiredLocalPos = gameobjectShortCut.anchoredPosition;
        }

        // Three steps run in order: round to the nearest grid point, pull the cell into the range
        // where the whole shortcut fits, then move to the closest free cell. Example with gridSize
        // 100: a drop at (149,262) rounds to (100,300) before the range and overlap checks.
        desiredLocalPos = SnapVectorToGrid(desiredLocalPos);
        desiredLocalPos = FindNearestValidSnappedPosition(desiredLocalPos);
        desiredLocalPos = FindNearestAvailableSnappedPosition(desiredLocalPos);

        // Only here does the real shortcut move; before this, only the copy was dragged.
        gameobjectShortCut.anchoredPosition = desiredLocalPos;

        // Taken after snapping, so DragEnded reports where the shortcut landed, not where the
        // pointer was released.
        Vector2 finalScreenPoint = WorldToScreenPoint(gameobjectShortCut.position);

        // The copy is destroyed before DragEnded, so listeners never see it.
        DestroyDragProxy();
        DragEnded?.Invoke(this, finalScreenPoint);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // During a drag the copy is left alone so OnEndDrag can still read its position; without a
        // drag this only removes any leftover copy.
        _pointerDown = false;

        if (_dragging)
            return;

        DestroyDragProxy();
    }

    private void CreateDragProxy()
    {
        // Removes any copy left from an earlier drag, so only one ever exists.
        DestroyDragProxy();

        GameObject proxyObj = new GameObject(
            gameobjectShortCut.name + "_DragProxy",
            typeof(RectTransform),
            typeof(CanvasGroup),
            typeof(Image)
        );

        _dragProxy = proxyObj.GetComponent<RectTransform>();
        // Passing false keeps the local values, and the layout fields copied next make the copy
        // cover the shortcut exactly.
        _dragProxy.SetParent(gameobjectShortCut.parent, false);

        _dragProxy.anchorMin = gameobjectShortCut.anchorMin;
        _dragProxy.anchorMax = gameobjectShortCut.anchorMax;
        _dragProxy.pivot = gameobjectShortCut.pivot;
        _dragProxy.sizeDelta = gameobjectShortCut.sizeDelta;
        _dragProxy.localScale = gameobjectShortCut.localScale;
        _dragProxy.localRotation = gameobjectShortCut.localRotation;
        _dragProxy.anchoredPosition = gameobjectShortCut.anchoredPosition;
        // As the last sibling, the copy draws above the other children of the same parent.
        _dragProxy.SetAsLastSibling();

        _dragProxyImage = proxyObj.GetComponent<Image>();
        _dragProxyGroup = proxyObj.GetComponent<CanvasGroup>();

        if (_sourceImage != null)
        {
            _dragProxyImage.sprite = _sourceImage.sprite;
            _dragProxyImage.type = _sourceImage.type;
            _dragProxyImage.preserveAspect = _sourceImage.preserveAspect;
            _dragProxyImage.material = _sourceImage.material;
            // The copy ignores raycasts, so pointer events and drop targets beneath it still see
            // what lies underneath.
            _dragProxyImage.raycastTarget = false;

            // The tint keeps the source colour and replaces only its alpha.
            Color c = _sourceImage.color;
            c.a = dragPreviewAlpha;
            _dragProxyImage.color = c;
        }
        else
        {
            _dragProxyImage.color = new Color(1f, 1f, 1f, dragPreviewAlpha);
            _dragProxyImage.raycastTarget = false;
        }

        _dragProxyGroup.alpha = 1f;
        _dragProxyGroup.blocksRaycasts = false;
        _dragProxyGroup.interactable = false;
    }

    private void DestroyDragProxy()
    {
        if (_dragProxy != null)
        {
            // Unity defers Object.Destroy, so the references are cleared at once to make the copy
            // count as gone for the rest of this frame.
            UnityEngine.Object.Destroy(_dragProxy.gameObject);
            _dragProxy = null;
            _dragProxyImage = null;
            _dragProxyGroup = null;
        }
    }

    private Vector2 SnapVectorToGrid(Vector2 v)
    {
        return new Vector2(
            SnapToGrid(v.x, gridSize),
            SnapToGrid(v.y, gridSize)
        );
    }

    private float SnapToGrid(float v, float size)
    {
        // A size at or near zero would divide by zero, so the value passes through unchanged.
        if (size <= 0.0001f) return v;
        // Rounds to the nearest multiple: with size 100, 149 becomes 100 and 151 becomes 200.
        return Mathf.Round(v / size) * size;
    }

    private Vector2 ClampPreviewToArea(Vector2 previewLocalPos)
    {
        // With no valid range, for example an area smaller than the shortcut, the position is left
        // unclamped.
        if (!TryGetValidLocalRange(out float minX, out float maxX, out float minY, out float maxY))
            return previewLocalPos;

        previewLocalPos.x = Mathf.Clamp(previewLocalPos.x, minX, maxX);
        previewLocalPos.y = Mathf.Clamp(previewLocalPos.y, minY, maxY);
        return previewLocalPos;
    }

    private Vector2 FindNearestValidSnappedPosition(Vector2 desiredLocalPos)
    {
        if (!TryGetValidCellRange(out int minCellX, out int maxCellX, out int minCellY, out int maxCellY))
            return desiredLocalPos;

        Vector2Int desiredCell = LocalPosToGridCell(desiredLocalPos);
        desiredCell.x = Mathf.Clamp(desiredCell.x, minCellX, maxCellX);
        desiredCell.y = Mathf.Clamp(desiredCell.y, minCellY, maxCellY);

        return GridCellToLocalPos(desiredCell);
    }

    private Vector2 FindNearestAvailableSnappedPosition(Vector2 desiredLocalPos)
    {
        if (!TryGetValidCellRange(out int minCellX, out int maxCellX, out int minCellY, out int maxCellY))
            return desiredLocalPos;

        Vector2Int startCell = LocalPosToGridCell(desiredLocalPos);
        startCell.x = Mathf.Clamp(startCell.x, minCellX, maxCellX);
        startCell.y = Mathf.Clamp(startCell.y, minCellY, maxCellY);

        Vector2 firstTryPos = GridCellToLocalPos(startCell);

        // If the clamped target cell is free, it wins and no search runs.
        if (!IsOccupiedByOther(firstTryPos))
            return firstTryPos;

        Vector2 bestPos = firstTryPos;
        float bestSqrDist = float.MaxValue;
        bool found = false;

        // Rings grow outward one cell at a time, and the first ring with any free in-range cell
        // wins. Inside that ring, the candidate nearest the target by squared distance is taken;
        // on ties the earliest one found is kept, because the comparison is strictly less-than.
        for (int ring = 1; ring <= searchRingCount; ring++)
        {
            foreach (var offset in EnumerateRing(startCell, ring))
            {
                // Cells outside the valid range are skipped, so the result never leaves the area.
                if (offset.x < minCellX || offset.x > maxCellX ||
                    offset.y < minCellY || offset.y > maxCellY)
                    continue;

                Vector2 candidatePos = GridCellToLocalPos(offset);

                if (IsOccupiedByOther(candidatePos))
                    continue;

                float sqrDist = (candidatePos - firstTryPos).sqrMagnitude;
                if (sqrDist < bestSqrDist)
                {
                    bestSqrDist = sqrDist;
                    bestPos = candidatePos;
                    found = true;
                }
            }

            if (found)
                return bestPos;
        }

        // When every cell within searchRingCount rings is taken or out of range, the target cell
        // is used even though it overlaps.
        return firstTryPos;
    }

    private bool IsOccupiedByOther(Vector2 localPos)
    {
        float minHSpacing = Mathf.Max(1f, minHorizontalSpacing);
        float minVSpacing = Mathf.Max(1f, minVerticalSpacing);

        for (int i = 0; i < AllDrags.Count; i++)
        {
            A02ComputerDrag other = AllDrags[i];
            if (other == null || other == this) continue;
            if (!other.isActiveAndEnabled) continue;
            if (other.ShortcutRect == null) continue;
            // Only shortcuts under the same parent are compared, since their anchored positions
            // share one space.
            if (other.ShortcutRect.parent != _shortcutParent) continue;

            Vector2 otherPos = other.ShortcutRect.anchoredPosition;

            float dx = Mathf.Abs(otherPos.x - localPos.x);
            float dy = Mathf.Abs(otherPos.y - localPos.y);

            // Both axes must be too close for a clash: with spacing 200, another shortcut 100 to
            // the right and 300 up does not block the cell.
            bool overlap = dx < minHSpacing && dy < minVSpacing;

            if (overlap)
                return true;
        }

        return false;
    }

    private bool TryGetValidCellRange(out int minCellX, out int maxCellX, out int minCellY, out int maxCellY)
    {
        minCellX = maxCellX = minCellY = maxCellY = 0;

        // A grid size at or near zero gives no cell range, which also keeps the callers from
        // dividing by it.
        if (_shortcutParent == null || gameobjectShortCut == null || gridSize <= 0.0001f)
            return false;

        RectTransform area = snapArea != null ? snapArea : _shortcutParent;
        if (!TryGetAreaBoundsInParentSpace(area, out Vector2 areaMin, out Vector2 areaMax))
            return false;

        Rect shortcutRect = gameobjectShortCut.rect;
        // The size includes local scale, so a scaled-up shortcut needs more room.
        float width = shortcutRect.width * gameobjectShortCut.localScale.x;
        float height = shortcutRect.height * gameobjectShortCut.localScale.y;

        // These are the distances from the pivot to each edge: with width 100 and pivot x 0.5 both
        // sides are 50, and with pivot x 0 the left is 0 and the right is 100.
        float pivotXOffset = width * gameobjectShortCut.pivot.x;
        float pivotRightOffset = width * (1f - gameobjectShortCut.pivot.x);
        float pivotYOffset = height * gameobjectShortCut.pivot.y;
        float pivotTopOffset = height * (1f - gameobjectShortCut.pivot.y);

        Vector2 anchorRef = GetAnchorReferenceInParentSpace();
        // Shifting the area by the anchor reference puts it in the same space as anchoredPosition.
        areaMin -= anchorRef;
        areaMax -= anchorRef;

        float validMinX = areaMin.x + pivotXOffset;
        float validMaxX = areaMax.x - pivotRightOffset;
        float validMinY = areaMin.y + pivotYOffset;
        float validMaxY = areaMax.y - pivotTopOffset;

        // Ceil on the low side and floor on the high side keep every allowed cell fully inside the
        // area. Example: an area x from -500 to 500, width 100, pivot 0.5 and grid 100 give a
        // range of -450..450 and cells -4..4.
        minCellX = Mathf.CeilToInt(validMinX / gridSize);
        maxCellX = Mathf.FloorToInt(validMaxX / gridSize);
        minCellY = Mathf.CeilToInt(validMinY / gridSize);
        maxCellY = Mathf.FloorToInt(validMaxY / gridSize);

        // False when the area is too small to hold even one cell on either axis.
        return minCellX <= maxCellX && minCellY <= maxCellY;
    }

    private bool TryGetValidLocalRange(out float minX, out float maxX, out float minY, out float maxY)
    {
        minX = maxX = minY = maxY = 0f;

        if (_shortcutParent == null || gameobjectShortCut == null)
            return false;

        RectTransform area = snapArea != null ? snapArea : _shortcutParent;
        if (!TryGetAreaBoundsInParentSpace(area, out Vector2 areaMin, out Vector2 areaMax))
            return false;

        Rect shortcutRect = gameobjectShortCut.rect;
        float width = shortcutRect.width * gameobjectShortCut.localScale.x;
        float height = shortcutRect.height * gameobjectShortCut.localScale.y;

        float pivotXOffset = width * gameobjectShortCut.pivot.x;
        float pivotRightOffset = width * (1f - gameobjectShortCut.pivot.x);
        float pivotYOffset = height * gameobjectShortCut.pivot.y;
        float pivotTopOffset = height * (1f - gameobjectShortCut.pivot.y);

        Vector2 anchorRef = GetAnchorReferenceInParentSpace();
        areaMin -= anchorRef;
        areaMax -= anchorRef;

        // These are the same bounds as the cell range but without rounding to the grid, for the
        // live clamp during a drag.
        minX = areaMin.x + pivotXOffset;
        maxX = areaMax.x - pivotRightOffset;
        minY = areaMin.y + pivotYOffset;
        maxY = areaMax.y - pivotTopOffset;

        return minX <= maxX && minY <= maxY;
    }

    private bool TryGetAreaBoundsInParentSpace(RectTransform area, out Vector2 min, out Vector2 max)
    {
        min = Vector2.zero;
        max = Vector2.zero;

        if (area == null || _shortcutParent == null)
            return false;

        // The parent's own rect is already in its local space, so no conversion is needed.
        if (area == _shortcutParent)
        {
            Rect r = _shortcutParent.rect;
            min = new Vector2(r.xMin, r.yMin);
            max = new Vector2(r.xMax, r.yMax);
            return true;
        }

        Vector3[] corners = new Vector3[4];
        // Corners 0 and 2 are opposite corners; mapping them into the parent and taking their min
        // and max gives the bounds in the parent's space.
        area.GetWorldCorners(corners);

        Vector3 local0 = _shortcutParent.InverseTransformPoint(corners[0]);
        Vector3 local2 = _shortcutParent.InverseTransformPoint(corners[2]);

        min = new Vector2(Mathf.Min(local0.x, local2.x), Mathf.Min(local0.y, local2.y));
        max = new Vector2(Mathf.Max(local0.x, local2.x), Mathf.Max(local0.y, local2.y));
        return true;
    }

    /// <summary>
    /// The point in parent space that the shortcut's anchoredPosition is measured from.
    /// </summary>
    private Vector2 GetAnchorReferenceInParentSpace()
    {
        Rect r = _shortcutParent.rect;
        // The anchor point inside the parent, from 0 to 1 per axis, found by interpolating from
        // anchorMin to anchorMax by the pivot. Example: an 800x600 parent with a centre pivot has
        // r.min (-400,-300); anchors at (0,0) give (-400,-300), and a full stretch with pivot 0.5
        // gives (0,0).
        Vector2 anchor = gameobjectShortCut.anchorMin +
            Vector2.Scale(gameobjectShortCut.anchorMax - gameobjectShortCut.anchorMin, gameobjectShortCut.pivot);
        return r.min + Vector2.Scale(r.size, anchor);
    }

    private Vector2Int LocalPosToGridCell(Vector2 localPos)
    {
        // Rounds to the nearest cell index, so it agrees with SnapToGrid: 149 with grid 100 is
        // cell 1.
        return new Vector2Int(
            Mathf.RoundToInt(localPos.x / gridSize),
            Mathf.RoundToInt(localPos.y / gridSize)
        );
    }

    private Vector2 GridCellToLocalPos(Vector2Int cell)
    {
        return new Vector2(cell.x * gridSize, cell.y * gridSize);
    }

    private IEnumerable<Vector2Int> EnumerateRing(Vector2Int center, int ring)
    {
        // Yields the square border of cells at distance ring on each axis: ring 1 yields 8 cells
        // and ring r yields 8r.
        int minX = center.x - ring;
        int maxX = center.x + ring;
        int minY = center.y - ring;
        int maxY = center.y + ring;

        for (int x = minX; x <= maxX; x++)
        {
            yield return new Vector2Int(x, minY);
            yield return new Vector2Int(x, maxY);
        }

        // The side loops skip the top and bottom rows, so the corners are not yielded twice.
        for (int y = minY + 1; y <= maxY - 1; y++)
        {
            yield return new Vector2Int(minX, y);
            yield return new Vector2Int(maxX, y);
        }
    }

    private Vector2 WorldToScreenPoint(Vector3 worldPos)
    {
        // Uses the same camera choice as the input conversions, so points match the pointer's
        // screen space.
        if (_uiCamera != null)
            return _uiCamera.WorldToScreenPoint(worldPos);

        return RectTransformUtility.WorldToScreenPoint(null, worldPos);
    }
}
