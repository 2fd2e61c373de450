/*
 * Shows a localized warning tip and hides it one second later. Calling ShowTip again restarts the
 * one-second timer for the new message.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using GardeRen.Localization;

namespace ResumePlease.UI.Interview.Components
{
    public class InspectTipUIComponent : GameUIComponentBhv
    {
        public TextMeshProUGUI text;
        public GameObject group;
        private Coroutine _coroutine;
        
        public void ShowTip(string type )
        {
            if (_coroutine != null)
            {
                // Stops any earlier timer. Without this, a tip shown 0.8 s after the last one
                // would be hidden by the old timer 0.2 s later.
                StopCoroutine(_coroutine);
                _coroutine = null;
            }
            group.SetActive(true);
            _coroutine = StartCoroutine(ShowTipCoroutine());
            // The type suffix picks which warning message from the UI table is shown.
            text.text = GameLocalizationManager.GetTranslation("UI", "inspect_thanksbuttonwarning_" + type);
        }

        public void Hide()
        {
            group.SetActive(false);
        }

        private IEnumerator ShowTipCoroutine()
        {
            yield return new WaitForSeconds(1f);
            Hide();
            _coroutine = null;
        }
    }
}
