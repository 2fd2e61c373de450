/*
 * Shows one save-slot row: the bound SoltHeadData fills the text fields, and the two buttons pass
 * that data to callbacks set by the owner.
 */
using System;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.Save
{
    /// <summary>
    /// 存档行UI组件
    /// </summary>
    public class SoltLineUI : MonoBehaviour
    {
        /// <summary>
        /// Reads through the binder, so it always returns the binder's current value.
        /// </summary>
        public SoltHeadData Solotdata => dataBinder.Value;
        
        public TextMeshProUGUI index;
        public TextMeshProUGUI day;
        public TextMeshProUGUI money;
        public TextMeshProUGUI mentalValue;
        public TextMeshProUGUI date1;
        public TextMeshProUGUI autoSaveText;
        public TextMeshProUGUI manuaSaveText;
        public Button button;
        public Button delete;

        private Action<SoltHeadData> clickAction;
        private Action<SoltHeadData> deleteAction;
        public SoltHeadDataBinder dataBinder;
        
        private void Awake()
        {
            // Callbacks are read at click time, so SetClickAction and SetDeleteAction may run
            // after Awake; unset ones do nothing.
            button.onClick.AddListener(() => clickAction?.Invoke(dataBinder.Value));
            delete.onClick.AddListener(() => deleteAction?.Invoke(dataBinder.Value));
            // Redraws the row through ValueChanged whenever the binder's value changes.
            dataBinder.AddOnValueChanged(gameObject, ValueChanged, true);
        }

        public void SetClickAction(Action<SoltHeadData> clickAction)
        {
            this.clickAction = clickAction;
        }
 
        public void SetDeleteAction(Action<SoltHeadData> deleteAction)
        {
            this.deleteAction = deleteAction;
        }

        private void ValueChanged(SoltHeadData solotdata)
        {
            autoSaveText.gameObject.SetActive(solotdata.isAutoSave);
            manuaSaveText.gameObject.SetActive(!solotdata.isAutoSave);
            // Example: day 5, money 120 and mentalValue 37.456 give Day 5, $:120p and BI:37.46%.
            day.text = "Day " + solotdata.day.ToString();
            money.text = "$:" + solotdata.money + "p";
            mentalValue.text = "BI:" + solotdata.mentalValue.ToString("F2") + "%";
            var dateTime = solotdata.date;
            // The date uses the current setting's date format, with the time on a second line as
            // 24-hour HH:mm.
            var dateStr = SingletonEntity<GameSettingManager>.Instance.currentDateFormat.FormatDate(solotdata.date);
            dateStr += "\n" + dateTime.ToString("HH:mm");
            date1.text = dateStr;
        }
    }
}
