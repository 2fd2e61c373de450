/*
 * Opens a web address chosen by the current game language when its button is clicked. Start picks
 * the address for the active language, subscribes to language changes so the choice follows later
 * switches, and hooks up the button. OnDestroy removes the subscription so the manager stops
 * calling into a destroyed object. Any language without its own case falls back to the English
 * address, and an empty address logs a warning instead of opening anything.
 */
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen.Localization;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]  // 確保GameObject上有按鈕组件
public class LocalizedHyperlinkText : MonoBehaviour
{
    [Header("多語言對應網址")]
    [SerializeField] private string urlEnglish;
    [SerializeField] private string urlJapanese;
    [SerializeField] private string urlChinese;
    [SerializeField] private string urlChineseTraditional;
    [SerializeField] private string urlKorean;

    // 當前語言對應的完整網址字符串
    private string currentUrl;

    void Start()
    {
        // 初始化為當前語言的URL
        UpdateUrl(GameLocalizationManager.Instance.CurrentLanguage);

        // 訂閱語言改變的事件
        GameLocalizationManager.Instance.OnLanguageChanged += OnLanguageChanged;

        // 綁定按鈕的點擊事件
        Button button = GetComponent<Button>();
        button.onClick.AddListener(OpenCurrentUrl);
    }


    private void OnDestroy()
    {
        // 物件銷毀時取消事件訂閱
        GameLocalizationManager.Instance.OnLanguageChanged -= OnLanguageChanged;
    }

    private void OnLanguageChanged(Language newLang)
    {
        UpdateUrl(newLang);
    }

    private void UpdateUrl(Language lang)
    {
        // Each case copies a serialized field, so editing those fields at runtime takes effect
        // only on the next language change.
        switch (lang)
        {
            case Language.English:
                currentUrl = urlEnglish;
                break;
            case Language.Japanese:
                currentUrl = urlJapanese;
                break;
            case Language.Chinese:
                currentUrl = urlChinese;
                break;
            case Language.ChineseTraditional:
                currentUrl = urlChineseTraditional;
                break;
            case Language.Korean:
                currentUrl = urlKorean;
                break;
            default:
                currentUrl = urlEnglish;
                break;
        }
    }

    // 打開當前語言對應的網址
    private void OpenCurrentUrl()
    {
        if (!string.IsNullOrEmpty(currentUrl))
        {
            Application.OpenURL(currentUrl);  // 打開網頁
        }
        else
        {
            Debug.LogWarning("LocalizedLinkOpener：當前語言沒有對應的網址！");
        }
    }
}
