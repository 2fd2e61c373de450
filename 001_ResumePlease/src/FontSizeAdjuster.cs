/*
 * Shrinks a TextMeshProUGUI's font size according to the current language. It subtracts a
 * per-language inspector value from the size captured at start, and applies the result again
 * whenever the localization manager reports a language change. Chinese, Traditional Chinese and
 * any language not listed keep the original size. The handler is subscribed in Start and removed
 * in OnDestroy.
 */
using UnityEngine;
using TMPro;
using GardeRen.Core.Singletons;
using GardeRen.Localization;

public class FontSizeAdjuster : MonoBehaviour
{
    TextMeshProUGUI targetText; // 要调整的Text文本
    private float originalFontSize; // 初始字号大小


    public float adjustValueEnglish = 5f;
    public float adjustValueJapanese = 5f; // 与初始字号的差值
    public float adjustValueKorean = 5f; // 与初始字号的差值
    public float adjustValueGerman = 5f; // 与初始字号的差值
    public float adjustValueFrench = 5f; // 与初始字号的差值

    private void Awake()
    {
        targetText = GetComponent<TextMeshProUGUI>();
        if (targetText == null)
        {
            Debug.LogError("FontSizeAdjuster: TextMeshProUGUI Not Found");
            return;
        }
        originalFontSize = targetText.fontSize;
    }

    private void Start()
    {
        // The size is captured again here in case the text's size changed between Awake and Start.
        originalFontSize = targetText.fontSize;
        AdjustFontSize(GameLocalizationManager.Instance.CurrentLanguage);
        GameLocalizationManager.Instance.OnLanguageChanged += AdjustFontSize;
    }

    private void OnDestroy()
    {
        GameLocalizationManager.Instance.OnLanguageChanged -= AdjustFontSize;
    }

    private void AdjustFontSize(GardeRen.Localization.Language currentLanguage)
    {
        // Each size is computed from the stored base, so repeated switches never compound: with a
        // base of 36, German at 5 gives 31, and switching to English at 5 gives 31 again, not 26.
        float newFontSize = originalFontSize;

        switch (currentLanguage)
        {
            case Language.English:
                newFontSize = originalFontSize - adjustValueEnglish;
                break;
            case Language.Japanese:
                newFontSize = originalFontSize - adjustValueJapanese;
                break;
            case Language.Korean:
                newFontSize = originalFontSize - adjustValueKorean;
                break;
            case Language.German:
                newFontSize = originalFontSize - adjustValueGerman;
                break;
            case Language.French:
                newFontSize = originalFontSize - adjustValueFrench;
                break;
            case Language.Chinese:
            case Language.ChineseTraditional:
                newFontSize = originalFontSize;
                break;
            default:
                newFontSize = originalFontSize;
                break;
        }


        targetText.fontSize = newFontSize;
    }

}
