/*
 * Sets a content RectTransform's height from its active children plus padding and spacing, at
 * Start and on each AdjustSize call.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForumSizeController : MonoBehaviour
{
    public RectTransform content;
    public float verticalSpacing = 10f;
    public float paddingTop = 10f;
    public float paddingBottom = 10f;

    void Start()
    {
        AdjustSize();
    }

    public void AdjustSize()
    {
        // Rebuild first so the child rect heights are current before they are summed.
        LayoutRebuilder.ForceRebuildLayoutImmediate(content);

        float totalHeight = paddingTop + paddingBottom;
        foreach (RectTransform child in content)
        {
            if (child.gameObject.activeSelf)
            {
                totalHeight += child.rect.height;
                totalHeight += verticalSpacing;
            }
        }
        // With the defaults, active children of 100 and 50 give 10+10+100+10+50+10-10 = 180, and
        // no active children give 10.
        totalHeight -= verticalSpacing; // Remove the extra spacing after the last item
        content.sizeDelta = new Vector2(content.sizeDelta.x, totalHeight);
    }
}
