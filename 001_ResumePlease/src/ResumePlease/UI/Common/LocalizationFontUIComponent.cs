/*
 * Replaces a TextMeshPro text's font with the localized asset mapped from the font it had when
 * first seen, or with a fixed custom asset when customFont is set. The base font name is captured
 * once, so later swaps still look up by the original name rather than the already replaced font.
 * The font is reapplied on Start, on every enable and whenever the localization manager reports a
 * language change. The handler is removed on destroy only if the manager still exists.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen;
using GardeRen.Core.Singletons;
using GardeRen.Localization;

namespace ResumePlease.UI.Common
{
	/// <summary>
	/// 将文本的字体替换为本地化字体
	/// </summary>
	[DefaultExecutionOrder(10000)]
	public class LocalizationFontUIComponent : GameUIComponentBhv
	{
		[SerializeField] private bool customFont = false;
		[SerializeField] private TMP_FontAsset customFontAsset;
		private TextMeshProUGUI _text; //文本
		private bool _initialized = false; //是否已经进行过初始化
		private string _basicFontName; //基础字体名
		/// 初始化
		protected override void Start()
		{
			base.Start();
			this.ApplyLocalizedFont();
			SingletonEntity<GameLocalizationManager>.Instance.OnLanguageChanged += OnLanguageChanged;
		}
		protected override void OnDestroy()
		{
			base.OnDestroy();
			if(SingletonEntity<GameLocalizationManager>.HasInstance())
			{
				SingletonEntity<GameLocalizationManager>.Instance.OnLanguageChanged -= OnLanguageChanged;
			}
		}
		private void OnLanguageChanged(Language language)
		{
			this.ApplyLocalizedFont();
		}
		/// <summary>
		/// 当物体启用是调用.
		/// </summary>
		protected override void OnEnable()
		{
			base.OnEnable();
			this.ApplyLocalizedFont();
		}
		private void Initialize()
		{
			if (_initialized)
			{
				return;
			}
			_initialized = true;
			if (_text == null)
			{
				_text = GetComponent<TextMeshProUGUI>();
			}
			// Read only on the first call; since ApplyLocalizedFont then overwrites _text.font,
			// reading it later would return the localized font instead of the base one.
			_basicFontName = _text.font.name;
		}

		/// <summary> 进行字体替换 </summary>
		public void ApplyLocalizedFont()
		{
			//如果没有初始化就进行初始化
			this.Initialize();
			TMP_FontAsset fontAsset = null;
			if(this.customFont)
			{
				fontAsset = this.customFontAsset;
			}
			else
			{
				fontAsset = SingletonEntity<GameLocalizationManager>.Instance.GetFontAsset(_basicFontName);
			}
			// With no mapping, or no custom asset when customFont is set, it logs and leaves the
			// current font in place.
			if (fontAsset == null)
			{
				Log.Error("[LocalizationFontUI] 找不到字体映射：'" + _basicFontName + "'");
				return;
			}
			_text.font = fontAsset;
			_text.fontSharedMaterial = fontAsset.material;
			_text.SetAllDirty();
		}
	}
}
