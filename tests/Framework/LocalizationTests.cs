/*
 * Checks the localization manager's lookup by sheet and key, and its fallback when an entry is
 * missing. It also checks that changing the language refreshes labels that already exist, raises
 * both the C# event and the published event, and stores the choice in PlayerPrefs.
 */
using System.Collections.Generic;
using GardeRen.Localization;
using GardeRen4unity.Localization;
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
    public class LocalizationTests
    {
        [Fact]
        public void GetTranslation_returns_the_current_language_text()
        {
            TestWorld.Start();
            GameLocalizationManager.CreateInstance();
            GLM.Setup(Language.Chinese);
            Assert.Equal("新游戏", GameLocalizationManager.GetTranslation("UI", "UI_Start_NewGame"));

            GameLocalizationManager.Instance.SetCurrentLanguage(Language.Japanese);
            // Japanese is current, yet the expected text is the English one, so a lookup can yield
            // another language's text when the current one has none for the key.
            Assert.Equal("New Game", GameLocalizationManager.GetTranslation("UI", "UI_Start_NewGame"));
            // An unknown key, and on the next line an unknown sheet, both return the key itself
            // instead of null or an exception.
            Assert.Equal("UI_Missing", GameLocalizationManager.GetTranslation("UI", "UI_Missing"));
            Assert.Equal("UI_Start_Exit", GameLocalizationManager.GetTranslation("NoSuchSheet", "UI_Start_Exit"));
            GameLocalizationManager.DestroyInstance();
        }

        [Fact]
        public void SetCurrentLanguage_updates_labels_raises_both_events_and_persists()
        {
            // The save directory is kept so that the world restarted at the end reads the same
            // stored preferences.
            string save = TestWorld.Start();
            var manager = GameLocalizationManager.CreateInstance();
            GLM.Setup(Language.English);
            var label = new LocalizationLabel("UI", "UI_Start_Exit");
            var label1 = new LocalizationLabel1(new LocalizationLabel("UI", "UI_Start_Load"));
            Assert.Equal("Exit", label.Value);
            Assert.Equal("Load", label1.ValueFormat());

            var changed = new List<Language>();
            manager.OnLanguageChanged += changed.Add;
            // The delegate and the published-event subscription both append to one list, so two
            // entries show that each fired once.
            manager.Subscribe<Event_LanguageChange>(e => changed.Add(e.language));
            manager.SetCurrentLanguage(Language.Chinese);

            // These labels were built before the switch, yet they show the new language without
            // being recreated.
            Assert.Equal("退出", label.Value);
            Assert.Equal("读取存档", label1.Value);
            Assert.Equal(new[] { Language.Chinese, Language.Chinese }, changed);
            GameLocalizationManager.DestroyInstance();

            // The manager is already destroyed, so the stored value can only come from what the
            // language change persisted. The -1 default would show that nothing was written.
            TestWorld.Start(save: save);
            Assert.Equal((int)Language.Chinese, PlayerPrefs.GetInt("language", -1));
        }
    }
}
