/*
 * Drives the document folder animator and reports where a dragged document was released. Show sets
 * the tableIn bool and marks the folder as out. Hide acts only while the folder is marked out: it
 * first clears the interview folder's documents, then sets the tableOut bool.
 */
using System;
using DG.Tweening;
using ResumePlease.Interview;
using ResumePlease.Interview.Document;
using ResumePlease.UI.Interview.Stamps;
using UnityEngine;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.Interview
{
    public class SmallTableUI : GameUIComponentBhv
    {
        [SerializeField] private Animator documentFolderAnimator;
        [SerializeField] private string tableIn;
        [SerializeField] private string tableOut;
        [SerializeField] private DocumentDrag drag;

        private bool isTableOut = false;
        public event Action<Vector2> onDocumentDragEnd;
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // A drag end reports the current pointer position and clears the out mark, so Hide
            // does nothing until Show is called again.
            drag.onDragEnd += (_) =>
            {
                onDocumentDragEnd?.Invoke(InputCompat.PointerPos());
                this.isTableOut = false;
            };
        }

        public void ShowDocumentFolder()
        {
            isTableOut = true;
            documentFolderAnimator.SetBool(tableIn, true);
        }
        public void HideDocumentFolder()
        {
            if (isTableOut)
            {
                SingletonEntity<InterviewManager>.Instance.documentFolder.RemoveDocuments();
                documentFolderAnimator.SetBool(tableOut, true);
                isTableOut = false;
            }
        }
    }
}
