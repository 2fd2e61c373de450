using UnityEngine;
using UnityEngine.UI;

public class ScrollRectReset : MonoBehaviour
{
    public ScrollRect scrollRect;
    private RectTransform content;

    void Awake()
    {
        if (scrollRect == null)
        {
            Debug.LogError("ScrollRect is not assigned!");
            return;
        }
        content = scrollRect.content;
    }

    void OnEnable()
    {
        // Reset the scroll position when the GameObject is enabled
        ResetScrollPosition();
    }

    private void ResetScrollPosition()
    {
        if (content == null)
        {
            return;
        }

        // Set content position to start position
        content.anchoredPosition = Vector2.zero;
        scrollRect.verticalNormalizedPosition = 1f; // For vertical scroll
        scrollRect.horizontalNormalizedPosition = 0f; // For horizontal scroll
    }
}
