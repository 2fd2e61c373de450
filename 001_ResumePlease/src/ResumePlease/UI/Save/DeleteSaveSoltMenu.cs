/*
 * Confirmation dialog for deleting a save slot. The owner registers callbacks through the two
 * setters. Either button passes the slot data held by soltDataBinder to its callback and then
 * hides the dialog.
 */
using System;
using ResumePlease.UI.Start;
using ResumePlease.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.UI.Save
{
    public class DeleteSaveSoltMenu : MenuUI
    {
        [SerializeField] private Button deleteConfirmButton;
        [SerializeField] private Button deleteCancelButton;
        [SerializeField] private SoltHeadDataBinder soltDataBinder;


        /// <summary>
        /// Only one callback of each kind is kept, and calling a setter again replaces it; an unset
        /// callback is skipped, but the dialog still closes.
        /// </summary>
        private Action<SoltHeadData> onDeleteConfirm;
        private Action<SoltHeadData> onDeleteCancel;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            deleteCancelButton.onClick.AddListener(() =>
            {
                onDeleteCancel?.Invoke(soltDataBinder.Value);
                gameObject.SetActive(false);
            });
            deleteConfirmButton.onClick.AddListener(() =>
            {
                onDeleteConfirm?.Invoke(soltDataBinder.Value);
                gameObject.SetActive(false);
            });
        }
        
        
        public void SetOnDeleteConfirm(Action<SoltHeadData> onDeleteConfirm)
        {
            this.onDeleteConfirm = onDeleteConfirm;
        }
        
        public void SetOnDeleteCancel(Action<SoltHeadData> onDeleteCancel)
        {
            this.onDeleteCancel = onDeleteCancel;
        }
    }
}
