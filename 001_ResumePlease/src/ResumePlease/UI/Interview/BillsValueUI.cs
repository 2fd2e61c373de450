/*
 * Shows the total value of unpaid bills. On awake it adds up the billValue of the config entry for
 * each saved bill whose pay flag is false, then writes the sum with a "P" suffix.
 */
using ResumePlease.DormSystem.Config;
using ResumePlease.UI.Interview;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.Interview
{
    public class BillsValueUI : GameUIComponentBhv
    {
        [SerializeField] private TextMeshProUGUI valueText;
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            UpdateBillsValue();
        }


        private void UpdateBillsValue()
        {
            GameData gameData = SingletonEntity<GameSaveManager>.Instance.GameData;

            int value = 0;
            // A bill whose id has no entry in newBillDict adds nothing. With no unpaid bills the
            // text reads "0P".
            gameData.billSaveDatas.ForEach(item =>
            {
                if (!item.pay)
                {
                    if (SingletonEntity<GameConfigManager>.Instance.newBillDict.TryGetValue(item.id, out var cfg))
                    {
                        value += cfg.billValue;
                    }
                }
            });
            valueText.text = value.ToString()+"P";
        }
    }
}
