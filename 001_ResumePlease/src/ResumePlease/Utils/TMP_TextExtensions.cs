/*
 * Extension methods that bind a TMP_Text to localized text. Each one ensures the object has a
 * LocalizationTextUIComponent, adding one when it is absent, assigns the label and asks the
 * component to refresh. SetLocalization passes true to UpdateLocalization, while
 * SetLocalizationLabel uses its default argument.
 */
using ResumePlease.UI.Common;
using TMPro;
using UnityEngine;
using Unity.VisualScripting;
using GardeRen4unity.Localization;

namespace ResumePlease.Utils
{
    public static class TMP_TextExtensions
    {
        public static void SetLocalization(this TMP_Text text, string group, string key)
        {
            var comp = text.GetComponent<LocalizationTextUIComponent>();
            if (comp == null)
            {
                comp = text.AddComponent<LocalizationTextUIComponent>();
            }

            comp.label = new LocalizationLabel(group, key);
            comp.UpdateLocalization(true);
        }

        public static void SetLocalizationLabel(this TMP_Text text, LocalizationLabel label)
        {
            var comp = text.GetComponent<LocalizationTextUIComponent>();
            if (comp == null)
            {
                comp = text.AddComponent<LocalizationTextUIComponent>();
            }

            comp.label = label;
            comp.UpdateLocalization();
        }
    }
}
