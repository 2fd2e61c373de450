/*
 * Renders one reply option of a mail as a button whose label and clickability follow the option
 * entity's selectability. Setup supplies the option and the owning panel. A click first tells the
 * option to select itself and then notifies the panel. ResetState returns a reused option to
 * visible, 800 units wide at its current height, and unselected.
 */
using ResumePlease.DormSystem.Config;
using ResumePlease.DormSystem.Mail;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.DormSystem.UI.Mail
{
    public class MailOptionUI : GameUIComponentBhv
    {
        public Button button;
        public TextMeshProUGUI text;
        public Image optionImage;
        public Sprite defaultSprite;
        public Sprite selectedSprite;
        public MailOptionEntity option;
        private MailUIPanel panel;
        private RectTransform rectTransform;

        protected override void Awake()
        {
            rectTransform=GetComponent<RectTransform>();
            button.onClick.AddListener(OnOptionClicked);
        }

        private void OnOptionClicked()
        {
            option.Select();
            panel.OnOptionSelected(this);
            
        }

        public void Setup(MailOptionEntity mailOption,MailUIPanel panel)
        {
            this.panel = panel;
            
            option = mailOption;
            // 检测是否存在选项文本的条件,如果存在是否满足条件,只要不满足就显示禁用文本

            if (mailOption.config.hasPrecondition && !option.CanSelect())
            {
                // Reached only when the option has a precondition and fails CanSelect. An option
                // that fails CanSelect without a precondition keeps its normal label, but it still
                // gets a non-interactable button below.
                text.SetLocalizationLabel(option.config.optionTextDisabled);
            }
            else
            {
                text.SetLocalizationLabel(option.config.label);
            }
            
            
            button.interactable = option.CanSelect();
        }

        public void SetSelected(bool isSelected)
        {
            if (optionImage==null)
            {
                return;
            }
            optionImage.sprite = isSelected?selectedSprite:defaultSprite;
        }

        public void ResetState()
        {
            gameObject.SetActive(true);
            rectTransform.sizeDelta = new Vector2(800f, rectTransform.sizeDelta.y);
            SetSelected(false);
        }
    }
}
