/*
 * Rebuilds the content layout immediately, then sets vertical position 1, the top, so the position
 * applies to the new content size.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 列表内容变化后重建布局并回到顶部
/// </summary>
public class ScrollViewUpdater : MonoBehaviour
{
    public ScrollRect scrollRect;

    public void UpdateScroll()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRect.content);
        scrollRect.verticalNormalizedPosition = 1f;
    }
}
