/*
 * TextMeshProUGUI versions of the localization extensions, plus format and font variants. Each
 * method ensures a LocalizationTextUIComponent, or a LocalizationFontUIComponent, exists on the
 * text's GameObject, adding it when missing. It then sets the label and any format arguments and
 * refreshes.
 */
using ResumePlease.UI.Common;
using TMPro;
using UnityEngine;
using Unity.VisualScripting;
using GardeRen4unity.Localization;

namespace ResumePlease.Utils
{
    public static class TextMeshProUGUIExtensions
    {
        public static void SetLocalizationFormat(this TextMeshProUGUI text, string group, string key,
            params object[] args)
        {
            var comp = text.GetComponent<LocalizationTextUIComponent>();
            if (comp == null)
            {
                // AddComponent here is the Unity.VisualScripting extension on Component, which
                // adds the component to the text's GameObject.
                comp = text.AddComponent<LocalizationTextUIComponent>();
            }

            comp.label = new LocalizationLabel(group, key);
            // Arguments are set before UpdateLocalization so the refreshed text is formatted with
            // them.
            comp.SetFormatArgs(args);
            comp.UpdateLocalization();
        }

        public static void SetLocalization(this TextMeshProUGUI text, string group, string key)
        {
            var comp = text.GetComponent<LocalizationTextUIComponent>();
            if (comp == null)
            {
                comp = text.AddComponent<LocalizationTextUIComponent>();
            }

            comp.label = new LocalizationLabel(group, key);
            // Only this setter in the file passes true to UpdateLocalization; the others use its
            // default.
            comp.UpdateLocalization(true);
        }

        public static void SetLocalizationLabel(this TextMeshProUGUI text, LocalizationLabel label)
        {
            var comp = text.GetComponent<LocalizationTextUIComponent>();
            if (comp == null)
            {
                comp = text.AddComponent<LocalizationTextUIComponent>();
            }

            comp.label = label;
            // There is no SetFormatArgs call here, so arguments set earlier on the component are
            // not replaced by this call.
            comp.UpdateLocalization();
        }

        public static void SetLocalizationLabelFormat(this TextMeshProUGUI text, LocalizationLabel label,
            params object[] args)
        {
            var comp = text.GetComponent<LocalizationTextUIComponent>();
            if (comp == null)
            {
                comp = text.AddComponent<LocalizationTextUIComponent>();
            }

            comp.label = label;
            comp.SetFormatArgs(args);
            comp.UpdateLocalization();
        }

        public static void SetLocalizationLabelFormat(this TextMeshProUGUI text, LocalizationLabel1 label,
            params object[] args)
        {
            var comp = text.GetComponent<LocalizationTextUIComponent>();
            if (comp == null)
            {
                comp = text.AddComponent<LocalizationTextUIComponent>();
            }

            // The LocalizationLabel1 is wrapped through the LocalizationLabel constructor before
            // assignment.
            comp.label = new LocalizationLabel(label);
            comp.SetFormatArgs(args);
            comp.UpdateLocalization();
        }

        public static void SetLocalizationLabel(this TextMeshProUGUI text, LocalizationLabel1 label)
        {
            var comp = text.GetComponent<LocalizationTextUIComponent>();
            if (comp == null)
            {
                comp = text.AddComponent<LocalizationTextUIComponent>();
            }

            comp.label = new LocalizationLabel(label);
            comp.UpdateLocalization();
        }

        public static void SetLocalizationFont(this TextMeshProUGUI text)
        {
            // Only ensures the font component exists; nothing is configured on it here.
            var comp = text.GetComponent<LocalizationFontUIComponent>();
            if (comp == null)
            {
                comp = text.AddComponent<LocalizationFontUIComponent>();
            }
        }
    }
}
