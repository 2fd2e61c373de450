/*
 * Turns a rect into a drop target that reports whether a screen point lies over it and swaps its
 * image between a normal and a hover sprite. Callers feed it points through
 * UpdateHoverByScreenPoint and reset it with ClearHover; the sprite changes only when the hover
 * state flips.
 */
using UnityEngine;
using UnityEngine.UI;

public class A02TrashBin : MonoBehaviour
{
    [Header("Hit Target")]
    [SerializeField] private RectTransform hitRect;

    [Header("Sprite Swap")]
    [SerializeField] private Image recycleBinImage;
    [SerializeField] private Sprite recycleBinNormalSprite;
    [SerializeField] private Sprite recycleBinHoverSprite;

    [Header("Raycast / Camera")]
    [SerializeField] private Canvas canvas;

    private Camera _uiCamera;
    private bool _isHovering;

    private void Awake()
    {
        if (hitRect == null)
            hitRect = transform as RectTransform;

        if (recycleBinImage == null && hitRect != null)
            recycleBinImage = hitRect.GetComponent<Image>();

        if (canvas == null)
            canvas = GetComponentInParent<Canvas>();

        _uiCamera = (canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay)
            ? canvas.worldCamera
            : null;

        // Passing force applies the normal sprite at start, even though the stored state is
        // already false.
        SetHover(false, force: true);
    }

    public bool ContainsScreenPoint(Vector2 screenPoint)
    {
        if (hitRect == null)
            return false;

        return RectTransformUtility.RectangleContainsScreenPoint(hitRect, screenPoint, _uiCamera);
    }

    public void UpdateHoverByScreenPoint(Vector2 screenPoint)
    {
        bool hover = ContainsScreenPoint(screenPoint);
        SetHover(hover);
    }

    public void ClearHover()
    {
        SetHover(false);
    }

    private void SetHover(bool hover, bool force = false)
    {
        // An unchanged state does nothing, so calling this on every drag move is cheap.
        if (!force && _isHovering == hover)
            return;

        _isHovering = hover;

        if (recycleBinImage == null)
            return;

        // A missing sprite for the new state leaves the current sprite in place, while the flag
        // still changes.
        if (hover && recycleBinHoverSprite != null)
        {
            recycleBinImage.sprite = recycleBinHoverSprite;
            return;
        }

        if (!hover && recycleBinNormalSprite != null)
        {
            recycleBinImage.sprite = recycleBinNormalSprite;
        }
    }
}
