/*
 * Makes a document draggable inside its documents group and raises onDocumentSelected when it is
 * pressed or starts a drag. On awake it finds the group among its parents and the drag controller
 * on itself, limits dragging to the group's rect and hooks pointer down, drag start and drag end.
 * The _isSelected flag is set during a drag and cleared on drag end and right after a press, so
 * each press raises the event and a drag raises it once at its start.
 */
using System;
using ResumePlease.UI.Common;
using ResumePlease.UI.Interview.Components;
using UnityEngine;
using GardeRen4unity;

namespace ResumePlease.Interview.Document.Bhv
{
    public class InterviewDocumentBhv : GameUIComponentBhv
    {
        DocumentsGroupUIComponent documentsGroup;
        DragControllerUIComponent dragControllerUIComponent;

        bool _isSelected;
        public event Action<InterviewDocumentBhv> onDocumentSelected;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();

            this.documentsGroup = GetComponentInParent<DocumentsGroupUIComponent>();

            this.dragControllerUIComponent = GetComponent<DragControllerUIComponent>();

            if (this.dragControllerUIComponent != null)
            {
                this.dragControllerUIComponent.openInBounds = true;

                // Needs a documents group among the parents whenever a drag controller is present;
                // the rect is read once here and not updated afterwards.
                this.dragControllerUIComponent.DragBounds =
                    this.documentsGroup.GetComponent<RectTransform>().rect;
                this.dragControllerUIComponent.onPointerDown += this.OnPointerDown;
                this.dragControllerUIComponent.onDragStart += this.OnDragStart;
                this.dragControllerUIComponent.onDragEnd += this.OnDragEnd;
            }
        }

        void OnDragEnd()
        {
            this._isSelected = false;
        }

        void OnDragStart()
        {
            this.SelectDocument();
        }

        void OnPointerDown()
        {
            this.SelectDocument();
            // Cleared at once, so every press selects anew, and a drag that follows the press
            // raises selection again at drag start.
            this._isSelected = false;
        }

        void SelectDocument()
        {
            if (this._isSelected)
            {
                return;
            }

            this._isSelected = true;
            // The sound plays only when selection passes the flag check, once per raised event.
            SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Interaction2);
            this.onDocumentSelected?.Invoke(this);
        }
    }
}
