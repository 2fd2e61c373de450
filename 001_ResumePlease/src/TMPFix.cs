/*
 * At Start, rewraps the text to the RectTransform's width by inserting newlines itself, measuring
 * each candidate line through the component's preferredWidth.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// 修復部分語言下 TMP 無法自動換行的問題
/// </summary>
public class TMPFix : MonoBehaviour
{
    private TMP_Text textMeshPro;
    private RectTransform container; // 文字所在容器

    void Start()
    {
        if (textMeshPro == null)
            textMeshPro = GetComponent<TMP_Text>();

        if (container == null)
            container = GetComponent<RectTransform>();

        string result = InsertLineBreaks(textMeshPro.text, container.rect.width);
        textMeshPro.text = result;
    }

    /// <summary>
    /// 在文字中插入換行符號，確保文字不會超出指定寬度
    /// </summary>
    private string InsertLineBreaks(string inputText, float maxWidth)
    {
        // Words are split only on spaces, so text without spaces arrives as one word and is
        // wrapped character by character below.
        string[] words = inputText.Split(' ');
        string result = "";
        string tempLine = "";

        foreach (string word in words)
        {
            // 測試加入當前單詞後是否超過容器寬度
            string testLine = tempLine == "" ? word : tempLine + " " + word;
            // Measuring overwrites the component's text; Start assigns the final result
            // afterwards.
            textMeshPro.text = testLine;

            if (textMeshPro.preferredWidth > maxWidth)
            {
                // 如果超過，則先加入當前行，並重置 tempLine
                if (tempLine != "")
                    result += tempLine + "\n";
                tempLine = ""; // 開始新的一行
                foreach (char c in word)
                {
                    textMeshPro.text = tempLine + c;
                    // The first character of a line is always kept, even if it alone is wider than
                    // maxWidth, so no empty lines are produced. Example: if only three letters
                    // fit, "ab cdef" gives "ab\n", then c, d and e build "cde", and "cdef"
                    // overflows. The result is "ab\ncde\nf".
                    if (tempLine != "" && textMeshPro.preferredWidth > maxWidth)
                    {
                        result += tempLine + "\n";
                        tempLine = c.ToString();
                    }
                    else
                    {
                        tempLine += c;
                    }
                }
            }
            else
            {
                // 如果沒超過，則繼續累加
                tempLine = testLine;
            }
        }

        // 加入剩餘文字
        result += tempLine;

        return result;
    }
}
