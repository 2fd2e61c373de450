/*
 * Shows the player's saved money balance followed by "P", read from the save manager's game data
 * once when the component awakes; the text is set only at that point.
 */
using TMPro;
using UnityEngine;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.Interview
{
    public class BalanceValueUI : GameUIComponentBhv
    {
        [SerializeField] private TextMeshProUGUI valueText;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            UpdateBalanceValue();
        }

        private void UpdateBalanceValue()
        {
            GameData gameData = SingletonEntity<GameSaveManager>.Instance.GameData;
            valueText.text = gameData.money.ToString() + "P";
        }
    }
}
