/*
 * Lets a UI puzzle piece be dragged within its parent rect and snapped into place. Start records
 * the piece's authored anchoredPosition as its target and moves it to a random spot inside the
 * parent. Dragging moves it by the pointer delta, clamped to the parent bounds. Releasing it
 * within snapThreshold of the target locks it there and asks PuzzleManager to check whether every
 * piece has been placed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PuzzlePieceDragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private RectTransform rectTransform;
    private CanvasGroup canvasGroup;
    private Canvas canvas;

    /// <summary>
    /// Overwritten in Start with the authored anchoredPosition, so a value set in the inspector
    /// does not survive.
    /// </summary>
    public Vector2 correctPosition;
    /// <summary>
    /// Measured in anchoredPosition units of the parent rect.
    /// </summary>
    public float snapThreshold = 30f;
    private Vector2 initialPosition;
    public bool isLocked = false;

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        // A CanvasGroup is added at runtime; the drag methods use it to dim the piece and to let
        // raycasts pass through it.
        canvasGroup = gameObject.AddComponent<CanvasGroup>();
        canvas = GetComponentInParent<Canvas>();
        if (canvas == null)
        {
            Debug.LogError("PuzzlePieceDragHandler: Put it under CANVAS}");
        }
    }

    void Start()
    {
        correctPosition = rectTransform.anchoredPosition;

        RectTransform parentRect = rectTransform.parent as RectTransform;
        if (parentRect != null)
        {
            Vector2 parentSize = parentRect.rect.size;
            Vector2 pieceSize = rectTransform.sizeDelta;

            // These bounds keep the whole piece inside the parent when anchors and pivot are
            // centered: a parent 800 wide with a piece 100 wide gives x in [-350, 350].
            float minX = -parentSize.x / 2 + pieceSize.x / 2;
            float maxX = parentSize.x / 2 - pieceSize.x / 2;
            float minY = -parentSize.y / 2 + pieceSize.y / 2;
            float maxY = parentSize.y / 2 - pieceSize.y / 2;

            float randomX = Random.Range(minX, maxX);
            float randomY = Random.Range(minY, maxY);

            initialPosition = new Vector2(randomX, randomY);
            rectTransform.anchoredPosition = initialPosition;
            Debug.Log(
                $"{gameObject.name} Initial Position: {initialPosition}, Correct Position: {correctPosition}");
        }
        else
        {
            Debug.LogWarning(gameObject.name + ": No parent RectTransform found.");
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (isLocked) return;
        canvasGroup.alpha = 0.7f;
        // Turning off raycast blocking while dragging lets the pointer reach whatever lies under
        // the piece.
        canvasGroup.blocksRaycasts = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isLocked) return;
        // Dividing by scaleFactor turns the screen-pixel delta into canvas units: a 20-pixel move
        // at scale 2 shifts the piece by 10.
        Vector2 newPosition = rectTransform.anchoredPosition + eventData.delta / canvas.scaleFactor;
        RectTransform parentRect = rectTransform.parent as RectTransform;
        if (parentRect != null)
        {
            Vector2 pieceSize = rectTransform.sizeDelta;
            Vector2 parentSize = parentRect.rect.size;

            float minX = -parentSize.x / 2 + pieceSize.x / 2;
            float maxX = parentSize.x / 2 - pieceSize.x / 2;
            float minY = -parentSize.y / 2 + pieceSize.y / 2;
            float maxY = parentSize.y / 2 - pieceSize.y / 2;

            newPosition.x = Mathf.Clamp(newPosition.x, minX, maxX);
            newPosition.y = Mathf.Clamp(newPosition.y, minY, maxY);
        }

        rectTransform.anchoredPosition = newPosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (isLocked) return;
        canvasGroup.alpha = 1.0f;
        canvasGroup.blocksRaycasts = true;

        // Target (100, 50) and release at (120, 70) give a distance of about 28.3, which is within
        // the default 30, so the piece snaps.
        float distance = Vector2.Distance(rectTransform.anchoredPosition, correctPosition);
        Debug.Log($"{gameObject.name} Current Distance: {distance}, Threshold: {snapThreshold}");

        if (distance <= snapThreshold)
        {
            rectTransform.anchoredPosition = correctPosition;
            isLocked = true;
            Debug.Log(" " + gameObject.name + " Locked");
            // The locked piece moves to the back of the sibling order, so loose pieces are drawn
            // over it.
            rectTransform.SetAsFirstSibling();
            Image img = GetComponent<Image>();
            if (img != null)
            {
                // After locking, the image stops receiving pointer events, and isLocked already
                // blocks any further drag handling.
                img.raycastTarget = false;
                Debug.Log(gameObject.name + " Raycast Blocked");
            }

            PuzzleManager.Instance.CheckAllPiecesPlaced();
        }
    }
}
