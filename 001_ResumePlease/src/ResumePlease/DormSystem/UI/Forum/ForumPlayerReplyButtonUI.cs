/*
 * A reply-choice button that shows a localized player reply, reports that reply and its index
 * through a callback, and can resize itself to fit its text. Awake hooks the click and makes sure
 * the button has a LayoutElement. Setup must run before a click for the callback to carry data.
 * RefreshHeightImmediate then sets the height that the parent layout reads.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ResumePlease.Utils;

namespace ResumePlease.DormSystem.UI.Forum
{
    public class ForumPlayerReplyButtonUI : GameUIComponentBhv
    {
        [SerializeField] private TextMeshProUGUI buttonTextUI;
        [SerializeField] private Button button;
        
        ForumPlayerReplyItem _playerReplyItem;
        int _index;
        Action<ForumPlayerReplyItem, int> onClickCallBack;

        [Header("Layout")]
        [SerializeField] private float minButtonHeight = 80f;
        [SerializeField] private float verticalPadding = 36f;
        private LayoutElement _layoutElement;
        private RectTransform _buttonRect;
        private RectTransform _textRect;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            button.onClick.AddListener(OnButtonClick);
            _buttonRect = button != null ? button.GetComponent<RectTransform>() : null;
            _textRect = buttonTextUI != null ? buttonTextUI.rectTransform : null;
            if (button != null)
            {
                _layoutElement = button.GetComponent<LayoutElement>();
                if (_layoutElement == null)
                {
                    // A LayoutElement is added when missing, because RefreshHeightImmediate sets
                    // the height through it.
                    _layoutElement = button.gameObject.AddComponent<LayoutElement>();
                }
            }
        }

        private void OnButtonClick()
        {
            onClickCallBack?.Invoke(_playerReplyItem, _index);
        }

        public void Setup(ForumPlayerReplyItem playerReplyItem, int index, Action<ForumPlayerReplyItem, int> callBack)
        {
            _playerReplyItem = playerReplyItem;
            onClickCallBack = callBack;
            _index = index;
            buttonTextUI.SetLocalizationLabel(playerReplyItem.content);
        }

        public void RefreshHeightImmediate()
        {
            if (_layoutElement == null || _buttonRect == null || _textRect == null || buttonTextUI == null)
            {
                return;
            }

            // Both updates make rect sizes and the text mesh current, so the measurements below
            // match the latest text and layout.
            Canvas.ForceUpdateCanvases();
            buttonTextUI.ForceMeshUpdate();

            float textWidth = _textRect.rect.width;
            // A zero width means the text rect has no size yet, so the button's width minus the
            // text's side insets is used instead; for example, 400 wide with insets 20 and 20
            // gives 360.
            if (textWidth <= 0f)
            {
                textWidth = _buttonRect.rect.width;
                float offsetX = Mathf.Abs(_textRect.offsetMin.x) + Mathf.Abs(_textRect.offsetMax.x);
                if (offsetX > 0f)
                {
                    textWidth -= offsetX;
                }
            }

            if (textWidth <= 0f)
            {
                // Last-resort width so the text can still be measured with wrapping.
                textWidth = 100f;
            }

            // A height of 0 leaves height unconstrained, so y is the height the text needs when
            // wrapped at textWidth.
            float textHeight = buttonTextUI.GetPreferredValues(buttonTextUI.text, textWidth, 0f).y;
            // With the defaults, text 30 high gives max(80, 66) = 80, and text 100 high gives 136.
            float target = Mathf.Max(minButtonHeight, textHeight + verticalPadding);

            _layoutElement.minHeight = target;
            _layoutElement.preferredHeight = target;
            // Zero flexible height keeps the parent layout from stretching the button past the
            // target.
            _layoutElement.flexibleHeight = 0f;

            // Rebuilds now rather than at the next layout pass, so callers see the new size at
            // once.
            LayoutRebuilder.ForceRebuildLayoutImmediate(_buttonRect);
        }
    }
}
