/*
 * On awake, builds the settings menu from GameSettingManager. The resolution and date-format
 * dropdowns, the fullscreen toggle and the font toggle each show the current value and write
 * changes back to their manager. On Steam Deck the resolution and fullscreen controls are locked.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using GardeRen.Localization;

namespace ResumePlease.UI.Start
{
    public class SettingMenuUI : MenuUI
    {

        public TMP_Dropdown resolution;
        public TMP_Dropdown dateFormatDrop;
        public Toggle fullscreen;

        public Toggle normalFontToggle;
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();

           // Options follow the order of the resolutions list, so a dropdown index maps straight
           // back to that list in SetResolution.
           var options = SingletonEntity<GameSettingManager>.Instance.resolutions.Select(item => new TMP_Dropdown.OptionData(item.ShowLabel())).ToList();
            resolution.AddOptions(options);
            // Setting values without notify keeps initialization from firing the listeners and
            // reapplying settings.
            resolution.SetValueWithoutNotify(SingletonEntity<GameSettingManager>.Instance.GetResolutionIndex(SingletonEntity<GameSettingManager>.Instance.currentResolution));
            ((UnityEngine.Events.UnityEvent<int>) resolution.onValueChanged).AddListener(((int _)  => SetResolution()));

            dateFormatDrop.AddOptions(SingletonEntity<GameSettingManager>.Instance.dateFormats.Select(item => new TMP_Dropdown.OptionData(item.ShowLabel())).ToList());
            dateFormatDrop.SetValueWithoutNotify(SingletonEntity<GameSettingManager>.Instance.GetDateTimeFormatIndex(SingletonEntity<GameSettingManager>.Instance.currentDateFormat));
            ((UnityEngine.Events.UnityEvent<int>) dateFormatDrop.onValueChanged).AddListener(((int _)  => SingletonEntity<GameSettingManager>.Instance.SetDateTimeFormat(SingletonEntity<GameSettingManager>.Instance.dateFormats[dateFormatDrop.value])));
            
            fullscreen.SetIsOnWithoutNotify(SingletonEntity<GameSettingManager>.Instance.currentFullscreen);
            ((UnityEngine.Events.UnityEvent<bool>) fullscreen.onValueChanged).AddListener(((bool _)  => SetResolution()));

            // Fullscreen is only ticked in the UI here, without calling SetResolution, and both
            // controls become non-interactable.
            if (SingletonEntity<GameSettingManager>.Instance.IsSteamDeck)
            {
                resolution.SetValueWithoutNotify(SingletonEntity<GameSettingManager>.Instance.GetResolutionIndex(SingletonEntity<GameSettingManager>.Instance.currentResolution));
                fullscreen.SetIsOnWithoutNotify(true);
                resolution.interactable = false;
                fullscreen.interactable = false;
            }
            
            normalFontToggle.SetIsOnWithoutNotify(SingletonEntity<GameLocalizationManager>.Instance.NormalFont);
            ((UnityEngine.Events.UnityEvent<bool>) normalFontToggle.onValueChanged).AddListener(((bool isOn)  => SingletonEntity<GameLocalizationManager>.Instance.NormalFont = isOn));    
        }

        /// <summary>
        /// Both the dropdown and the toggle route here, and the current values of both are read, so
        /// a change to either applies the pair together.
        /// </summary>
        void SetResolution()
        {
            SingletonEntity<GameSettingManager>.Instance.SetResolution(SingletonEntity<GameSettingManager>.Instance.resolutions[resolution.value], fullscreen.isOn);
        }
    }
}
