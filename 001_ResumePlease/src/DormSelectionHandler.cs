using ResumePlease;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

public class DormSelectionHandler : MonoBehaviour
{
    public Sprite hoverSprite; // Assign a sprite to show on hover

    [SerializeField] private RectTransform visual; // The moving part of the button
    [SerializeField] private Image visualImage; // Image component to change on hover
    public float hoverOffset = 20f;

    private Sprite _originalSprite; // Original sprite of the button
    private Vector2 _initialVisualPos; // Initial position of the visual
    private bool _isHovered; // Flag to check if the button is already hovered

    private void Awake()
    {
        // Get components in Awake if not assigned
        if (!visual) visual = GetComponent<RectTransform>();
        if (!visualImage) visualImage = GetComponent<Image>();

        // Store the original sprite and position
        _originalSprite = visualImage ? visualImage.sprite : null;
        _initialVisualPos = visual ? visual.anchoredPosition : Vector2.zero;
    }

    public void OnPointerEnter()
    {
        ApplyHover();
    }

    public void OnPointerExit()
    {
        ResetButtonState();
    }

    public void OnPointerClick()
    {
        // After being clicked, revert the button to its original state
        ResetButtonState();
    }

    private void ApplyHover()
    {
        if (_isHovered) return; // Prevent applying hover if already hovered

        // Move visual up
        if (visual)
            visual.anchoredPosition = _initialVisualPos + new Vector2(0, hoverOffset);

        // Change the hover sprite
        if (visualImage && hoverSprite)
            visualImage.sprite = hoverSprite;

        _isHovered = true; // Mark as hovered
    }

    private void ResetButtonState()
    {
        // Revert visual to original position
        if (visual)
            visual.anchoredPosition = _initialVisualPos;

        // Restore the original sprite
        if (visualImage)
            visualImage.sprite = _originalSprite;

        _isHovered = false; // Reset hover flag
    }

    public void OnSavePanelButtonClick()
    {
        SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.Save);
    }
}
