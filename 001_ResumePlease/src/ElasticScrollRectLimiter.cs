using UnityEngine;
using UnityEngine.UI;

public class ElasticScrollRectLimiter : MonoBehaviour
{
    public ScrollRect scrollRect;
    private RectTransform content;
    private RectTransform viewport;

    private VerticalLayoutGroup layoutGroup;
    private float minY;
    private float maxY;

    void Start()
    {
        content = scrollRect.content;
        viewport = scrollRect.viewport;

        // Get the VerticalLayoutGroup from the content
        layoutGroup = content.GetComponent<VerticalLayoutGroup>();

        if (layoutGroup == null)
        {
            Debug.LogError("Content is missing a Vertical Layout Group!");
            return;
        }

        UpdateLimits();
        content.anchoredPosition = new Vector2(content.anchoredPosition.x, 0);
        // Subscribe to the onValueChanged event
        scrollRect.onValueChanged.AddListener(OnScroll);
    }

    void UpdateLimits()
    {
        // Force rebuild layout to ensure accurate measurements
        LayoutRebuilder.ForceRebuildLayoutImmediate(content);

        float viewportHeight = viewport.rect.height;
        float contentHeight = CalculateContentHeight();

        if (contentHeight <= viewportHeight)
        {
            // If content is smaller or equal to viewport, disable scrolling
            minY = 0;
            maxY = 0;
            return;
        }
        // Limits: minY = 0, maxY = contentHeight - viewportHeight
        minY = 0;
        maxY = contentHeight - viewportHeight;
    }

    float CalculateContentHeight()
    {
        // Begin with padding
        float totalHeight = layoutGroup.padding.top + layoutGroup.padding.bottom;

        // Add the height of each child and spacing
        foreach (RectTransform child in content)
        {
            if (child.gameObject.activeSelf)
            {
                totalHeight += child.rect.height + layoutGroup.spacing;
            }
        }

        // Remove the extra spacing added after the last child
        totalHeight -= layoutGroup.spacing;

        return totalHeight;
    }


    void OnScroll(Vector2 scrollPosition)
    {
        Vector2 newPosition = content.anchoredPosition;
        newPosition.y = Mathf.Clamp(newPosition.y, minY, maxY);
        content.anchoredPosition = newPosition;
    }

    public void OnContentSizeChanged()
    {
        UpdateLimits();
    }
}
