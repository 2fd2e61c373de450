/*
 * A serializable reference to a sheet and a key. Value reads the translation through
 * GameLocalizationManager and caches it until the manager's Version changes.
 */
using System;
using GardeRen.Localization;

namespace GardeRen4unity.Localization
{
    /// <summary>
    /// 指向某张表某个key的本地化文本
    /// </summary>
    [Serializable]
    public class LocalizationLabel
    {
        public string localizationGroup;
        public string localizationId;

        [NonSerialized] private string _value;
        /// <summary>
        /// Version starts at 0 and only goes up, so -1 forces a lookup on the first read. Being
        /// NonSerialized, the cache is never saved with the label.
        /// </summary>
        [NonSerialized] private int _version = -1;

        public LocalizationLabel()
        {
        }

        public LocalizationLabel(string group, string id)
        {
            localizationGroup = group;
            localizationId = id;
        }

        /// <summary>
        /// Copies only the sheet and key. The copy fetches its own text the first time it is read.
        /// </summary>
        public LocalizationLabel(LocalizationLabel label) : this(label.localizationGroup, label.localizationId)
        {
        }

        /// <summary>
        /// 缓存的文本，切换语言后刷新
        /// </summary>
        public string Value
        {
            get
            {
                if (_version != GameLocalizationManager.Version)
                {
                    _value = GetValue();
                    _version = GameLocalizationManager.Version;
                }
                return _value;
            }
        }

        /// <summary>
        /// Bypasses the cache and does a fresh lookup on every call, as GetTranslation does.
        /// </summary>
        public string GetValue()
        {
            return GameLocalizationManager.GetTranslation(localizationGroup, localizationId);
        }

        public string GetTranslation()
        {
            return GetValue();
        }

        /// <summary>
        /// 编辑器中在表里创建这个key；运行时表是只读的
        /// </summary>
        public void CreateLocalization()
        {
        }
    }
}
