using ResumePlease.Interview.Configs;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.SecondaryRight
{
    public class WikiEntryToggle : GameUIComponentBhv
    {
        [SerializeField] private Toggle _toggle;
        [SerializeField] private Image targetImage;
        [SerializeField] private Sprite offSprite;
        [SerializeField] private Sprite onSprite;
        [SerializeField] private Image unRead;
        public WikiConfig Config => _config;
        private WikiConfig _config;
        private Action<WikiEntryToggle> _onToggle;
        private WikiSaveData _saveData;
        public WikiSaveData SaveData => _saveData;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            if (_toggle != null)
            {
                _toggle.onValueChanged.AddListener(isOn =>
                {
                    if (targetImage) targetImage.sprite = isOn ? onSprite : offSprite;
                    unRead.gameObject.SetActive(false);
                    if (isOn)
                    {
                        _onToggle?.Invoke(this);
                    }
                });
            }
        }

        public void Setup(WikiConfig config, Action<WikiEntryToggle> onToggle, ToggleGroup toggleGroup)
        {
            _config = config;
            _onToggle = onToggle;
            _saveData = GameSaveManager.Instance.GameData.wikiSaveDatas.Find(item => item.wikiConfigID == _config.id);
            if (_saveData == null)
            {
                _saveData = new WikiSaveData { wikiConfigID = _config.id, unlocked = false };
                GameSaveManager.Instance.GameData.wikiSaveDatas.Add(_saveData);
            }
            unRead.gameObject.SetActive(GameSaveManager.Instance.GameData.level >= config.level && !_saveData.unlocked);
            if (_toggle != null && toggleGroup != null)
            {
                _toggle.group = toggleGroup;
                toggleGroup.RegisterToggle(_toggle);
            }
            if (_toggle != null)
            {
                var text = _toggle.GetComponentInChildren<TextMeshProUGUI>(true);
                if (text != null && _config != null)
                {
                    text.text = $"Lv.{_config.level}";
                }
            }
        }
        public void ManuallyToggle()
        {
            _toggle.group.SetAllTogglesOff(true);
            _toggle.group.NotifyToggleOn(_toggle);
        }
    }
}
