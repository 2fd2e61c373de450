/*
 * Sets up a dorm home button. Handle gives it a type, a localized title and a click action, and
 * turns its notice image on or off based on the matching context. Clicking the button runs the
 * action and hides the notice.
 */
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using GardeRen.Localization;
using GardeRen.UI;
using GardeRen4unity.Localization;

namespace ResumePlease.DormSystem.UI
{
    public class DormHomeBtnUI : GameUIComponentBhv
    {
        DormHomeBtnType btnType;


        public Image information;
        public Button button;
        public TextMeshProUGUI title;


        /// <summary>
        /// This override is left empty, so the base Awake does not run for this component.
        /// </summary>
        protected override void Awake()
        {
        }

        public void Handle(DormHomeBtnType type, LocalizationLabel1 title, System.Action action)
        {
            btnType = type;
            this.title.SetLocalizationLabel(title);
            // The notice is hidden after the action runs, whatever the button type.
            button.onClick.AddListener(() =>
            {
                action?.Invoke();
                HideInformation();
            });
            // Bill shows the notice while any bill is unpaid, Shop while any commodity is new and
            // Mail while any mail was generated today. Forum always shows the notice, and every
            // other type hides it.
            switch (btnType)
            {
                case DormHomeBtnType.Bill:
                    if (DormBillContext.Instance.CheckAnyBillNotPaid())
                    {
                        ShowInformation();
                    }
                    else
                    {
                        HideInformation();
                    }

                    break;
                case DormHomeBtnType.Shop:
                    if (DormCommodityContext.Instance.HasNewCommodity())
                    {
                        ShowInformation();
                    }
                    else
                    {
                        HideInformation();
                    }

                    break;
                case DormHomeBtnType.Mail:
                    if (DormMailContext.Instance.HasNewMail())
                    {
                        ShowInformation();
                    }
                    else
                    {
                        HideInformation();
                    }

                    break;
                case DormHomeBtnType.Forum:
                    ShowInformation();
                    break;
                default:
                    HideInformation();
                    break;
            }
        }

        private void HideInformation()
        {
            information.gameObject.SetActive(false);
        }

        private void ShowInformation()
        {
            information.gameObject.SetActive(true);
        }
    }
}
