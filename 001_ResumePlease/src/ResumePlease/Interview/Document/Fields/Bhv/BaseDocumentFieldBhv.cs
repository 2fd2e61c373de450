/*
 * Connects a document field's UI to selection and inspect state. A click reported by the
 * InterviewFieldControllerUIComponent on the same object goes to the interview manager's shared
 * click detector. Whenever the inspect state leaves Basic, the field is deselected and its
 * controller disabled. The controller is enabled again on the return to Basic.
 */
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.UI.Interview;
using ResumePlease.UI.Interview.Components;
using UnityEngine;
using UnityEngine.EventSystems;
using GardeRen;
using GardeRen.Core.Singletons;

namespace ResumePlease.Interview.Document.Fields.Bhv
{
    public class BaseDocumentFieldBhv : GameUIComponentBhv, ICanSelectField
    {
        public IDocumentField field;

        private InterviewFieldControllerUIComponent _interviewFieldController;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            this._interviewFieldController = GetComponent<InterviewFieldControllerUIComponent>();
            this._interviewFieldController.onSelectAction += DoSelect;
            InspectManager.Instance.onStateChanged += InspectManager_onStateChanged;
        }

        public override void OnCmpDestroy()
        {
            base.OnCmpDestroy();
            // Removes the same two handlers that OnCmpAwake added, so a destroyed field no longer
            // gets callbacks from the controller or the singleton.
            this._interviewFieldController.onSelectAction -= DoSelect;
            InspectManager.Instance.onStateChanged -= InspectManager_onStateChanged;
        }

        private void InspectManager_onStateChanged(InspectState oldState, InspectState newState)
        {
            // Any state other than Basic turns off field selection. The current selection is
            // cleared before input is disabled.
            if (newState != InspectState.Basic)
            {
                DeSelect();
                _interviewFieldController.SetEnabled(false);
            }
            else
            {
                _interviewFieldController.SetEnabled(true);
            }
        }

        private void DoSelect()
        {
            // Hands this object, as an ICanSelectField, to the shared click detector instead of
            // selecting the controller directly.
            SingletonEntity<InterviewManager>.Instance.clickDetector.Select(this);
        }

        public void DeSelect()
        {
            _interviewFieldController.DeSelect();
        }

        public void Select()
        {
            _interviewFieldController.Select();
        }

    }
}
