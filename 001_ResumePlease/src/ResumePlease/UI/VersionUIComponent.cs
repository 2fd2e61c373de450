/*
 * Shows the application's version in the text component on the same object.
 */
using TMPro;
using UnityEngine;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI
{
    public class VersionUIComponent: GameUIComponentBhv
    {
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            GetComponent<TextMeshProUGUI>().text = Application.version;
        }
    }
}
