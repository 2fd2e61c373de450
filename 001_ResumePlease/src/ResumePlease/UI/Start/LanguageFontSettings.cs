/*
 * Lets the player switch the game language from a menu of seven buttons. Each button is wired once
 * in OnCmpAwake to pass its Language value to GameLocalizationManager.
 */
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Localization;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.Start
{
    public class LanguageFontSettings : MenuUI
    {
        public Button englishButton;
        public Button simplifiedChineseButton;
        public Button traditionalChineseButton;
        public Button japaneseButton;
        public Button koreanButton;
        public Button germanButton;
        public Button frenchButton;
        
        public override void OnCmpAwake()
        {
            // The base MenuUI setup runs before the buttons are wired.
            base.OnCmpAwake();

            Language currentLanguage = GameLocalizationManager.Instance.CurrentLanguage;
            

            // Each enum value is cast to int here and back to Language in SetLanguage, so the same
            // value passes through the round trip.
            englishButton.onClick.AddListener(() => SetLanguage((int)Language.English));
            simplifiedChineseButton.onClick.AddListener(() => SetLanguage((int)Language.Chinese));
            traditionalChineseButton.onClick.AddListener(() => SetLanguage((int)Language.ChineseTraditional));
            japaneseButton.onClick.AddListener(() => SetLanguage((int)Language.Japanese));
            koreanButton.onClick.AddListener(() => SetLanguage((int)Language.Korean));
            germanButton.onClick.AddListener(() => SetLanguage((int)Language.German));
            frenchButton.onClick.AddListener(() => SetLanguage((int)Language.French));
        }
        void SetLanguage(int index)
        {
            Language language = (Language)index;

            // The change goes straight to the localization manager; this class keeps no selection
            // of its own.
            GameLocalizationManager.Instance.SetCurrentLanguage(language);
        }
    }
}
