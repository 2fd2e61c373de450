/*
 * Swaps an Image's sprite to match the current language. The sprite is applied once in Start and
 * again on each language-change event from the localization manager; the handler is removed in
 * OnDestroy. Only English, Japanese, Simplified Chinese and Traditional Chinese have their own
 * sprites, and every other language falls back to the English sprite. If the Image is missing,
 * Awake logs a warning and the component changes nothing afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Localization;
using GardeRen.Core.Singletons;

public class ImageLocalization : MonoBehaviour
{
    Image imageComponent; // 要调整的图片

    [SerializeField]
    private Sprite spriteEnglish; // 英语图片
    [SerializeField]
    private Sprite spriteJapanese; // 日本语图片
    [SerializeField]
    private Sprite spriteChinese; // 中文图片
    [SerializeField]
    private Sprite spriteChineseTraditional; // 繁体中文图片

    private void Awake()
    {
        imageComponent = GetComponent<Image>();
        if (imageComponent == null)
        {
            Debug.LogWarning("ImageLocalization: Image Not Found. Image switching will be ignored.");
        }
    }

    private void Start()
    {
        AdjustImage(GameLocalizationManager.Instance.CurrentLanguage);
        GameLocalizationManager.Instance.OnLanguageChanged += OnLanguageChanged;
    }

    private void OnDestroy()
    {
        GameLocalizationManager.Instance.OnLanguageChanged -= OnLanguageChanged;
    }

    private void OnLanguageChanged(GardeRen.Localization.Language currentLanguage)
    {
        AdjustImage(currentLanguage);
    }

    private void AdjustImage(GardeRen.Localization.Language currentLanguage)
    {
        if (imageComponent == null)
        {
            return;
        }

        Sprite newSprite = null;
        switch (currentLanguage)
        {
            case Language.English:
                newSprite = spriteEnglish;
                break;
            case Language.Japanese:
                newSprite = spriteJapanese;
                break;
            case Language.Chinese:
                // 简体中文使用简体中文图片
                newSprite = spriteChinese;
                break;
            case Language.ChineseTraditional:
                // 繁体中文使用繁体中文图片
                newSprite = spriteChineseTraditional;
                break;
            default:
                // 默认使用英文图片
                newSprite = spriteEnglish;
                break;
        }

        // A null choice, such as an unassigned Traditional Chinese sprite, leaves the current
        // sprite in place instead of clearing the image.
        if (newSprite != null)
        {
            imageComponent.sprite = newSprite;
        }
    }
}
