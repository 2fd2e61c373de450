/*
 * Sizes a background RectTransform to the text's preferred size plus padding, once in Awake and
 * again whenever UpdateText sets new text. A preferred size of 200×40 with the default padding
 * gives 220×60. Assigning text directly skips the resize.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TextMeshProUGUI))]
public class Textfit : MonoBehaviour
{
    public RectTransform backgroundRect;
    private TextMeshProUGUI textMeshPro;
    public Vector2 padding = new Vector2(20, 20); // 可以设置左右和上下的额外间距

    private void Awake()
    {
        textMeshPro = GetComponent<TextMeshProUGUI>();
        AdjustBackgroundSize();
    }

    // 调整底图大小
    public void AdjustBackgroundSize()
    {
        Vector2 textPreferredSize = textMeshPro.GetPreferredValues(textMeshPro.text);
        backgroundRect.sizeDelta = new Vector2(textPreferredSize.x + padding.x, textPreferredSize.y + padding.y);
    }

    // 当文本发生变化时调用此方法
    public void UpdateText(string newText)
    {
        textMeshPro.text = newText;
        AdjustBackgroundSize();
    }
}
