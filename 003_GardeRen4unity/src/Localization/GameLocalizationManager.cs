/*
 * Loads every JSON text asset under Resources/Localization as a sheet that maps each key to its
 * text in every language. Setup loads the sheets and then calls SetCurrentLanguage, which fills
 * each sheet's results with the text for one language. GetTranslation reads only those results, so
 * nothing translates until Setup has run. A language change bumps the static Version, saves the
 * choice, and notifies both the event and the published Event_LanguageChange. Fonts are loaded
 * from Resources by a key built from the base font, the language and the normal-font flag, and
 * each result is cached.
 */
using System;
using System.Collections.Generic;
using GardeRen.Core.Singletons;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;

namespace GardeRen.Localization
{
    /// <summary>
    /// 本地化管理：从Resources/Localization读取各表(每个key含各语言文本)，提供当前语言的文本与字体。
    /// 当前语言保存在PlayerPrefs "language"
    /// </summary>
    public class GameLocalizationManager : SingletonEntity<GameLocalizationManager>
    {
        /// <summary>
        /// 一张表：key -> 当前语言的文本
        /// </summary>
        public class LocalizationSheet
        {
            /// <summary>
            /// Has the shape key, then language name, then text. For example: {"start": {"English":
            /// "Start", "Chinese": "开始"}}.
            /// </summary>
            public Dictionary<string, Dictionary<string, string>> texts;
            public Dictionary<string, string> results = new Dictionary<string, string>();
        }

        /// <summary>
        /// Keyed by the text asset's name, which is the sheet argument of GetTranslation.
        /// </summary>
        public Dictionary<string, LocalizationSheet> allLocalizations = new Dictionary<string, LocalizationSheet>();

        /// <summary>
        /// Caches font lookups by key. It is never cleared, and a language change simply uses
        /// different keys.
        /// </summary>
        private readonly Dictionary<string, TMP_FontAsset> _fonts = new Dictionary<string, TMP_FontAsset>();
        private bool _normalFont;

        /// <summary>
        /// 每次切换语言加一，LocalizationLabel据此刷新缓存
        /// </summary>
        public static int Version { get; private set; }

        public Language CurrentLanguage { get; private set; }

        public event Action<Language> OnLanguageChanged;

        /// <summary>
        /// 使用普通字体代替风格字体
        /// </summary>
        public bool NormalFont
        {
            get => _normalFont;
            set
            {
                _normalFont = value;
                // Notifies listeners with the unchanged language so they can reload fonts. It does
                // not bump Version or rebuild the results.
                OnLanguageChanged?.Invoke(CurrentLanguage);
            }
        }

        public void Setup(Language language)
        {
            // Clearing first means a table removed from Resources does not linger when Setup runs
            // again.
            allLocalizations.Clear();
            foreach (var table in Resources.LoadAll<TextAsset>("Localization"))
            {
                allLocalizations[table.name] = new LocalizationSheet
                {
                    texts = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(table.text)
                };
            }
            SetCurrentLanguage(language);
        }

        public void SetCurrentLanguage(Language language)
        {
            CurrentLanguage = language;
            foreach (var sheet in allLocalizations.Values)
            {
                sheet.results.Clear();
                // The inner keys are matched against the enum name, so a sheet must spell a
                // language exactly as the enum does, for example "ChineseTraditional". A key that
                // has neither that language nor English gets no entry, and GetTranslation then
                // returns the key itself.
                foreach (var pair in sheet.texts)
                {
                    // 缺少当前语言时用英文
                    if (pair.Value.TryGetValue(language.ToString(), out var text) ||
                        pair.Value.TryGetValue(nameof(Language.English), out text))
                        sheet.results[pair.Key] = text;
                }
            }
            // Bumping Version invalidates every LocalizationLabel's cached text, because each
            // label compares its stored version with this one.
            Version++;
            // The language is stored as the enum's integer value, so the saved number depends on
            // the enum's member values.
            PlayerPrefs.SetInt("language", (int)language);
            OnLanguageChanged?.Invoke(language);
            Publish(new Event_LanguageChange(language));
        }

        /// <summary>
        /// 找不到时返回key
        /// </summary>
        public static string GetTranslation(string sheet, string key)
        {
            // A null sheet is looked up as an empty name, and a null key returns null.
            if (key != null && Instance.allLocalizations.TryGetValue(sheet ?? "", out var table) &&
                table.results.TryGetValue(key, out var text))
                return text;
            return key;
        }

        public static Language GetSystemLanguage()
        {
            switch (Application.systemLanguage)
            {
                // Both Chinese and ChineseSimplified map to Chinese. Any system language not
                // listed falls back to English.
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                    return Language.Chinese;
                case SystemLanguage.ChineseTraditional:
                    return Language.ChineseTraditional;
                case SystemLanguage.Japanese:
                    return Language.Japanese;
                case SystemLanguage.Korean:
                    return Language.Korean;
                case SystemLanguage.Russian:
                    return Language.Russian;
                case SystemLanguage.French:
                    return Language.French;
                case SystemLanguage.German:
                    return Language.German;
                case SystemLanguage.Spanish:
                    return Language.Spanish;
                case SystemLanguage.Portuguese:
                    return Language.Portuguese;
                default:
                    return Language.English;
            }
        }

        /// <summary>
        /// 基础字体在当前语言下对应的字体
        /// </summary>
        public TMP_FontAsset GetFontAsset(string baseFontName)
        {
            // For example, "Title" with Japanese and NormalFont set gives "Title_Japanese_Normal",
            // which is loaded from Resources/Fonts/Title_Japanese_Normal.
            string key = $"{baseFontName}_{CurrentLanguage}{(_normalFont ? "_Normal" : "")}";
            if (!_fonts.TryGetValue(key, out var font))
            {
                font = Resources.Load<TMP_FontAsset>("Fonts/" + key);
                // The result is cached even when Resources.Load returns null, so a missing font is
                // not looked up again for that key.
                _fonts[key] = font;
            }
            return font;
        }
    }
}
