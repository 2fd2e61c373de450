/*
 * When its button is clicked, or on enable if selectOnEnableAsDefault is set, writes this button's
 * localized title and content into shared target text objects. It then resizes the scroll view to
 * fit the new content and scrolls it back to the top. Awake finds the TextMeshPro children and the
 * content RectTransform, and it wires up the click handler. The layout work waits until the end of
 * the frame, after the new text has been set. It then sets the scroll content's height to the
 * text's preferred height plus padding, and scrolls to the top.
 */
using System.Collections;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen4unity.Localization;

public class TutorialPanelButton : MonoBehaviour
{
    [Header("Button")]
    [SerializeField] private Button button;

    [SerializeField] private bool selectOnEnableAsDefault;
    [Header("Targets")] [SerializeField] private GameObject targetTitleObject;

    [SerializeField] private GameObject targetContentObject;

    [Header("Localization Labels")]
    [SerializeField] private LocalizationLabel titleLabel;

    [SerializeField] private LocalizationLabel contentLabel;
    [SerializeField] private float contentTopPadding = 30f;
    [SerializeField] private float contentBottomPadding = 10f;
    [Header("Content Scroll")]
    [SerializeField] private ScrollRect contentScrollRect;

    private TextMeshProUGUI _titleText;
    private TextMeshProUGUI _contentText;
    private RectTransform _contentTextRt;
    private Coroutine _refreshCo;

    private void Awake()
    {
        if (button == null)
            button = GetComponent<Button>();

        if (targetTitleObject != null)
            _titleText = targetTitleObject.GetComponentInChildren<TextMeshProUGUI>(true);

        if (targetContentObject != null)
        {
            _contentText = targetContentObject.GetComponentInChildren<TextMeshProUGUI>(true);
            _contentTextRt = targetContentObject.GetComponent<RectTransform>();
            if (_contentTextRt == null && _contentText != null)
                _contentTextRt = _contentText.GetComponent<RectTransform>();
        }

        if (button != null)
        {
            // Removing the handler before adding it keeps it from being registered twice on the
            // same button.
            button.onClick.RemoveListener(OnClickButton);
            button.onClick.AddListener(OnClickButton);
        }
    }

    private void OnEnable()
    {
        if (selectOnEnableAsDefault) ApplyContent();
    }

    private void OnDestroy()
    {
        if (button != null)
            button.onClick.RemoveListener(OnClickButton);
    }

    private void OnClickButton()
    {
        ApplyContent();
    }

    public void ApplyContent()
    {
        if (_titleText != null)
            _titleText.SetLocalizationLabel(titleLabel);

        if (_contentText != null)
            _contentText.SetLocalizationLabel(contentLabel);

        // Stopping a refresh still pending from an earlier call means only the latest content is
        // laid out.
        if (_refreshCo != null)
            StopCoroutine(_refreshCo);

        _refreshCo = StartCoroutine(RefreshContentScrollView());
    }

    private IEnumerator RefreshContentScrollView()
    {
        // Waiting until the end of the frame gives the text time to update from the new label
        // before its size is measured.
        yield return new WaitForEndOfFrame();
        UpdateContentHeight();

        if (contentScrollRect != null)
        {
            var content = contentScrollRect.content;
            if (content != null)
                LayoutRebuilder.ForceRebuildLayoutImmediate(content);

            Canvas.ForceUpdateCanvases();
            // 1 is the top of the vertical scroll range, so the new content opens at its start;
            // the second canvas update applies that position at once.
            contentScrollRect.verticalNormalizedPosition = 1f;
            Canvas.ForceUpdateCanvases();
        }

        _refreshCo = null;
    }

    private void UpdateContentHeight()
    {
        if (contentScrollRect == null) return;
        if (_contentTextRt == null) return;

        var content = contentScrollRect.content;
        if (content == null) return;

        // Rebuilding the text's layout and updating the canvases first makes the preferred height
        // reflect the new string.
        LayoutRebuilder.ForceRebuildLayoutImmediate(_contentTextRt);
        Canvas.ForceUpdateCanvases();

        var preferredHeight = LayoutUtility.GetPreferredHeight(_contentTextRt);
        // Falls back to TextMeshPro's own preferred height when the layout system reports no
        // positive value.
        if (preferredHeight <= 0f && _contentText != null)
            preferredHeight = _contentText.preferredHeight;

        // For example, text 400 units high with the default padding gives a content height of 400
        // + 30 + 10 = 440.
        var targetHeight = preferredHeight + contentTopPadding + contentBottomPadding;
        content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, targetHeight);
        LayoutRebuilder.ForceRebuildLayoutImmediate(content);
        Canvas.ForceUpdateCanvases();
    }
}
