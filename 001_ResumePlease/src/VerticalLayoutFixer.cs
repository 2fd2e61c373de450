/*
 * Rebuilds this RectTransform's layout immediately, once, in Start.
 */
using UnityEngine;
using UnityEngine.UI;
public class VerticalLayoutFixer : MonoBehaviour
{
    private void Start()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
    }
}
