/*
 * Shows one save-slot row by direct call. Handel stores the slot data and two callbacks, then
 * writes the same texts as SoltLineUI. The buttons wired in Awake invoke whichever callbacks are
 * set when clicked.
 */
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.Save
{
    public class SoltLineUIComponent : GameUIComponentBhv
    {
        public TextMeshProUGUI index;
        public TextMeshProUGUI day;
        public TextMeshProUGUI money;
        public TextMeshProUGUI mentalValue;
        public TextMeshProUGUI date1;
        public TextMeshProUGUI autoSaveText;
        public TextMeshProUGUI manuaSaveText;
        public Button button;
        public Button delete;
        
        public System.Action clickAction;
        public System.Action deleteAction;
        public SoltHeadData solotdata;
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
        }

        protected override  void Awake()
        {
            // Listeners read the callback fields when clicked, so Handel may run after Awake.
            button.onClick.AddListener(() => clickAction?.Invoke());
            delete.onClick.AddListener(() => deleteAction?.Invoke());
        }

        /// <summary>
        /// Must be called to fill the row; until it is, clicks do nothing.
        /// </summary>
        public void Handel(SoltHeadData solotdata, System.Action clickAction, System.Action deleteAction)
        {
            this.solotdata = solotdata;
            this.clickAction = clickAction;
            this.deleteAction = deleteAction;
            autoSaveText.gameObject.SetActive(solotdata.isAutoSave);
            manuaSaveText.gameObject.SetActive(!solotdata.isAutoSave);
            day.text = "Day " +solotdata.day.ToString();
            money.text = "$:" + solotdata.money+"p";
            mentalValue.text = "BI:" + solotdata.mentalValue.ToString("F2")+"%";
            var dateTime = solotdata.date;
            var dateStr = SingletonEntity<GameSettingManager>.Instance.currentDateFormat.FormatDate(solotdata.date);
            // Same formatting as SoltLineUI: the configured date format, then the 24-hour time on
            // its own line.
            dateStr += "\n" + dateTime.ToString("HH:mm");
            date1.text = dateStr;
        }
    }
}
