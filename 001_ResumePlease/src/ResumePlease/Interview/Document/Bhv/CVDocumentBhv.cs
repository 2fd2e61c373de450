/*
 * CV document behaviour that shows a letter tip while any letter is dragged on the interview
 * panel, and a stapler tip once AddStapler is called. On awake both tips are hidden and the drag
 * handlers are attached to the topmost panel if it is the interview panel. On destroy they are
 * detached from whichever panel is topmost at that moment.
 */
using ResumePlease.UI.Interview.Components;
using UnityEngine;
using GardeRen.Core;

namespace ResumePlease.Interview.Document.Bhv
{
    public class CVDocumentBhv : BaseDocumentBhv<CVFieldEnum>
    {
        public GameObject letterPosition;
        public Transform tutorialPoint1;
        public Transform tutorialPoint2;
        public Transform tutorialPoint3;
        public Transform tutorialPoint4;
        public Transform tutorialPoint5;
        public GameObject letterTip;
        public GameObject staplerTip;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();

            if (this.letterTip)
            {
                this.letterTip.SetActive(false);
            }

            if (this.staplerTip)
            {
                this.staplerTip.SetActive(false);
            }

            // Only the panel that is topmost at awake time is hooked; if another panel is on top,
            // the letter tip never shows.
            var interviewUI = GameUIManager.Instance.GetTopmostPanel();
            if (interviewUI == null)
            {
                return;
            }

            if (interviewUI is not UI.Interview.InterviewUIPanel panel)
            {
                return;
            }


            panel.onAnyLetterBeginDrag += this.ShowLetterTip;
            panel.onAnyLetterEndDrag += this.HideLetterTip;
        }

        void ShowLetterTip()
        {
            // Unlike awake, this does not check letterTip, so the tip must be set whenever drag
            // events can arrive.
            this.letterTip.SetActive(true);
        }

        void HideLetterTip()
        {
            this.letterTip.SetActive(false);
        }

        public override void OnCmpDestroy()
        {
            base.OnCmpDestroy();

            // The topmost panel at destroy time may differ from the one hooked at awake; removing
            // a handler that was never added has no effect in C#.
            var gameUIPanelBhv = GameUIManager.Instance.GetTopmostPanel();
            if (gameUIPanelBhv != null)
            {
                if (gameUIPanelBhv is UI.Interview.InterviewUIPanel panel)
                {
                    panel.onAnyLetterBeginDrag -= this.ShowLetterTip;
                    panel.onAnyLetterEndDrag -= this.HideLetterTip;
                }
            }
        }

        public void AddStapler()
        {
            // The stapler tip is optional, so a missing one is skipped.
            if (this.staplerTip)
            {
                this.staplerTip.SetActive(true);
            }
        }
    }
}
