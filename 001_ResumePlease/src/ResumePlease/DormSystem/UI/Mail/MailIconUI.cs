/*
 * Shows one mail in the mail list as a toggle. The toggle displays the sender's localized name, a
 * head icon looked up by the mail's head type, and a frame sprite that swaps between normal and
 * selected. Setup must run before the toggle is turned on, because the toggle handler forwards the
 * selection to the panel passed in there.
 */
using ResumePlease.DormSystem.Mail;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem.UI.Mail
{
    public class MailIconUI : GameUIComponentBhv
    {
        public Toggle toggle;
        public MailEntity entity;

        public TextMeshProUGUI senderNameText;
        public Image iconImage;
        public Image frameImage;

        private MailUIPanel mailUIPanel;

        public Sprite normalSprite;
        public Sprite selectedSprite;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            
        }
        protected override void Awake()
        {
            toggle.onValueChanged.AddListener(ValueChange);
            
        }

        /// <summary>
        /// Only a switch to on is forwarded to the panel. Turning the toggle off is ignored here.
        /// </summary>
        private void ValueChange(bool arg0)
        {
            
            
            if (arg0)
            {
                mailUIPanel.SelectMail(this);
            }
        }

       
        public void Setup(MailEntity mailEntity,MailUIPanel mailUIPanel)
        {
            entity = mailEntity;
            this.mailUIPanel = mailUIPanel;
            senderNameText.SetLocalizationLabel(mailEntity.config.senderName);
            // Takes the first configured icon entry whose type equals the mail's head type. When
            // none matches, the icon sprite is cleared, an error is logged and setup stops there.
            var iconConfig = GameManager.Setting.dormGameConfig.iconValue.Find(item=>item.type==mailEntity.config.mailHeadType);
            if (iconConfig==null)
            {
                Debug.LogError($"找不到对应的头像类型:{mailEntity.config.mailHeadType}");
                iconImage.sprite = null;
                return;
            }
            iconImage.sprite = iconConfig.icon;
            
            
            
            
           
        }

        public void SetSelected(bool selected)
        {
            frameImage.sprite = selected?selectedSprite:normalSprite;
            
        }
    }
}
