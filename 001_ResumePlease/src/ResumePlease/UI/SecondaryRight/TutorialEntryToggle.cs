/*
 * Shows or hides a linked object to match a toggle, and lets other code force this toggle on
 * within its group.
 */
using ResumePlease;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen4unity;

namespace ResumePlease.UI.SecondaryRight
{
    public class TutorialEntryToggle : GameUIComponentBhv
    {
        [SerializeField]
        private Toggle _toggle;
        [SerializeField]
        private GameObject _show;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            if (_toggle != null)
            {
                // The linked object follows the toggle's value, whether changed by a click or by
                // ManuallyToggle.
                _toggle.onValueChanged.AddListener(isOn =>
                {
                    _show.SetActive(isOn);
                });
            }
        }
        public void ManuallyToggle()
        {
            // Requires the toggle to belong to a ToggleGroup; turning all off first, with
            // callbacks, fires the other toggles' value-change events.
            _toggle.group.SetAllTogglesOff(true);
            _toggle.isOn = true;
            _toggle.group.NotifyToggleOn(_toggle);
        }
    }
}
