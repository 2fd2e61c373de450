/*
 * Runs a six-step tutorial on one configured day for one interview character. OnCmpAwake arms it
 * only when the day matches and the save does not skip tutorials. It then waits for that character
 * to enter and for the next conversation to finish before calling TutorialStart. Each StepNIn
 * shows its own hint object and hooks a condition that calls NextStep: a button click, a polling
 * coroutine, an inspect event, a letter drag or a hire/trash ready signal. The matching StepNOut
 * removes that hook and hides the hint. Confirming hire or trash while the tutorial runs calls
 * TutorialEndForce, and step 2 also scrolls the school stamp list to its target.
 */
using System.Collections;
using DG.Tweening;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Interview.Level;
using ResumePlease.UI.Interview;
using ResumePlease.UI.Interview.Stamps;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

namespace ResumePlease.Interview.Tutorials
{
    public class Day3Tutorial : BaseTutorial
    {
        /// <summary>
        /// Matched against the entering character by config ID, not by reference.
        /// </summary>
        public InterviewCharacterSo character;
        public GameObject tutorial1;
        public GameObject tutorial2;
        public GameObject tutorial3;
        public GameObject tutorial4;
        public GameObject tutorial5;
        public GameObject tutorial6;
        public Button schoolstampButton;
        /// <summary>
        /// Its config ID picks which entry of schoolStampHolderUIComponent.schoolStampUIs step 2
        /// waits on.
        /// </summary>
        public SchoolSo schoolStamp;
        public SchoolStampHolderUIComponent schoolStampHolderUIComponent;


        #region LifeCycle
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // Steps and the character listener are registered only for this tutorial's day with
            // tutorials not skipped; otherwise the component stays idle.
            if (InterviewManager.Instance.currentDay == day && !GameSaveManager.Instance.GameData.skipTutorial)
            {
                AddStep(Step1In, Step1Out);
                AddStep(Step2In, Step2Out);
                AddStep(Step3In, Step3Out);
                AddStep(Step4In, Step4Out);
                AddStep(Step5In, Step5Out);
                AddStep(Step6In, Step6Out);

                LevelManager.Instance.Subscribe<Event_InterviewCharacterIn>(OnCharacterIn);
            }
        }

        private void OnCharacterIn(Event_InterviewCharacterIn in1)
        {
            // Unsubscribing on the first match means later entries of the same character do not
            // arm the tutorial again.
            if (in1.character.Config.GetID() == character.config.GetID() && InterviewManager.Instance.currentDay == day)
            {
                LevelManager.Instance.UnSubscribe<Event_InterviewCharacterIn>(OnCharacterIn);
                ConversationManager.Instance.Subscribe<Event_ConversationFinish>(ConversationFinish);
            }
        }

        private void ConversationFinish(Event_ConversationFinish finish)
        {
            // Unsubscribing before starting makes the tutorial start only once, on the first
            // conversation finish after the character's entry.
            ConversationManager.Instance.UnSubscribe<Event_ConversationFinish>(ConversationFinish);
            TutorialStart(null);
        }

        public override void DoTutorialStart()
        {
            // The same handlers are removed in DoTutorialEnd from whatever panel is topmost then,
            // so that must still be this interview panel.
            var panel = GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel;
            panel.hireBtn.onConfirm += TutorialEndForce;
            panel.trashBtn.onConfirm += TutorialEndForce;

            // All hints start hidden, and each step's In method shows only its own.
            tutorial1.SetActive(false);
            tutorial2.SetActive(false);
            tutorial3.SetActive(false);
            tutorial4.SetActive(false);
            tutorial5.SetActive(false);
            tutorial6.SetActive(false);

        }

        public override void DoTutorialEnd()
        {
            var panel = GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel;
            panel.hireBtn.onConfirm -= TutorialEndForce;
            panel.trashBtn.onConfirm -= TutorialEndForce;

            tutorial1.SetActive(false);
            tutorial2.SetActive(false);
            tutorial3.SetActive(false);
            tutorial4.SetActive(false);
            tutorial5.SetActive(false);
            tutorial6.SetActive(false);
            // A forced end can arrive during step 2 or 3, so the scroll tween, the polling
            // coroutines and FollowTarget are stopped here as well.
            scrollTween?.Kill(false);
            StopAllCoroutines();
        }

        public void Step1In()
        {
            this.tutorial1.gameObject.SetActive(true);
            // The listener is removed in Step1Out, so later clicks of the stamp button no longer
            // advance the tutorial.
            schoolstampButton.onClick.AddListener(SchoolStampClick);
        }

        private void SchoolStampClick()
        {
            NextStep();
        }

        public void Step1Out()
        {
            schoolstampButton.onClick.RemoveListener(SchoolStampClick);
            this.tutorial1.gameObject.SetActive(false);
        }

        public void Step2In()
        {
            this.tutorial2.SetActive(true);
            // Finds the holder entry whose stamp config ID equals schoolStamp's, and takes its
            // icon as the field the player must select.
            var icon = schoolStampHolderUIComponent.schoolStampUIs.Find(x => x.stamp.config.GetID() == schoolStamp.config.GetID()).icon;
            coroutine1 = StartCoroutine(WaitForSelectIcon(icon));


            // Keeps the step 2 hint on the holder's tutorial anchor every frame, even while the
            // list scrolls under it.
            followCoroutine = StartCoroutine(FollowTarget(tutorial2.transform, schoolStampHolderUIComponent.tutorialPoint1Day3));

            var panel = GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel;
            var scrollRect = panel.rightToolbar.schoolStamp.GetComponentInChildren<ScrollRect>();
            CenterScrollRectOnTarget(scrollRect, schoolStampHolderUIComponent.tutorialPoint1Day3 as RectTransform);
        }
        /// <summary>
        /// The target's bounds are measured in viewport space, and the content is shifted
        /// vertically by the target's offset from the viewport origin. For example,
        /// anchoredPosition.y 100 with the target centred at y -250 gives 350. That value is then
        /// clamped to 0 through content height minus viewport height, so 1200 and 500 allow 0 to
        /// 700, and it is tweened there over 0.35 s.
        /// </summary>
        void CenterScrollRectOnTarget(ScrollRect scrollRect, RectTransform targetRect)
        {
            RectTransform viewportRect = scrollRect.viewport != null
                ? scrollRect.viewport
                : scrollRect.GetComponent<RectTransform>();
            RectTransform contentRect = scrollRect.content;

            // The canvas and content layout are rebuilt first so the measured bounds reflect
            // current sizes, not last frame's.
            Canvas.ForceUpdateCanvases();
            LayoutRebuilder.ForceRebuildLayoutImmediate(contentRect);

            Bounds viewportBounds = RectTransformUtility
                .CalculateRelativeRectTransformBounds(viewportRect, targetRect);

            Vector2 targetPosition = contentRect.anchoredPosition;
            targetPosition.y -= viewportBounds.center.y;

            Bounds contentBounds = RectTransformUtility
                .CalculateRelativeRectTransformBounds(viewportRect, contentRect);

            // Content shorter than the viewport gives a max of 0, which pins the content at its
            // top position.
            float maxScroll = Mathf.Max(0f, contentBounds.size.y - viewportRect.rect.height);
            targetPosition.y = Mathf.Clamp(targetPosition.y, 0f, maxScroll);

            // Stopping inertia keeps the ScrollRect's own velocity from fighting the tween; this
            // is repeated on completion for the same reason.
            scrollRect.StopMovement();
            scrollRect.velocity = Vector2.zero;

            // Only one scroll tween may drive the content at a time.
            scrollTween?.Kill(false);
            scrollTween = contentRect
                .DOAnchorPosY(targetPosition.y, 0.35f)
                .SetEase(Ease.OutCubic)
                .OnComplete(() =>
                {
                    scrollRect.StopMovement();
                    scrollRect.velocity = Vector2.zero;
                    scrollTween = null;
                });
        }

        private Tween scrollTween;
        private Coroutine followCoroutine;
        /// <summary>
        /// Unity's overloaded null check makes the loop end once either object is destroyed;
        /// otherwise it runs until StopAllCoroutines.
        /// </summary>
        IEnumerator FollowTarget(Transform follower, Transform target)
        {
            while(target != null && follower != null)
            {
                follower.position = target.position;
                yield return null;
            }
        }

        private Coroutine coroutine1;
        /// <summary>
        /// Shared by steps 2 and 3, and it advances the tutorial itself once the given field is
        /// selected.
        /// </summary>
        public IEnumerator WaitForSelectIcon(ImageDocumentFieldBhv icon)
        {
            // The do-while waits a full frame before the first check, so a selection already
            // present is seen only at the end of the next frame.
            do
            {
                yield return new WaitForEndOfFrame();
            }
            while (!InterviewManager.Instance.clickDetector.HasSelecting(icon));
            NextStep();
        }

        public void Step2Out()
        {
            this.tutorial2.SetActive(false);
            scrollTween?.Kill(false);
            scrollTween = null;
            // This ends both the selection poll and FollowTarget; left running, FollowTarget would
            // keep dragging the hidden hint.
            StopAllCoroutines();
        }

        public void Step3In()
        {
            this.tutorial3.SetActive(true);
            var document = LevelManager.Instance.currentInterviewCharacter.GetDocument<Document.GradCertDocument>();
            // The polling coroutine starts before the hint is moved. It targets the school image
            // on the current character's graduation certificate, not the stamp icon from step 2.
            this.coroutine2 = StartCoroutine(WaitForSelectIcon(document.schoolImage.Bhv));
            // Reparenting to the document's anchor and zeroing the local position makes the hint
            // sit on that anchor and move with the document.
            this.tutorial3.transform.SetParent((document.documentBhv as Document.Bhv.GradCertDocumentBhv).tutorialPoint1);
            this.tutorial3.transform.localPosition = Vector3.zero;
        }

        private Coroutine coroutine2;

        public void Step3Out()
        {
            this.tutorial3.SetActive(false);
            StopAllCoroutines();
        }

        public void Step4In()
        {
            this.tutorial4.SetActive(true);
            // Any inspect point triggered while this step is active advances the tutorial.
            InspectManager.Instance.Subscribe<Event_TriggerInspectPoint>(OnInspectPoint);
        }

        private void OnInspectPoint(Event_TriggerInspectPoint point)
        {
            NextStep();
        }

        public void Step4Out()
        {
            InspectManager.Instance.UnSubscribe<Event_TriggerInspectPoint>(OnInspectPoint);
            this.tutorial4.SetActive(false);
        }

        public void Step5In()
        {
            // The first drag of the interview letter advances the tutorial.
            GameUIManager.Instance.Subscribe<UIEvent_InterviewLetterBeginDrag>(OnBeginDrag);
            this.tutorial5.SetActive(true);
        }

        private void OnBeginDrag(UIEvent_InterviewLetterBeginDrag drag)
        {
            NextStep();
        }

        public void Step5Out()
        {
            GameUIManager.Instance.UnSubscribe<UIEvent_InterviewLetterBeginDrag>(OnBeginDrag);
            this.tutorial5.SetActive(false);
        }

        public void Step6In()
        {
            this.tutorial6.SetActive(true);
            var panel = GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel;
            // Step 6 advances on the ready signal from either button. A full confirm instead goes
            // through TutorialEndForce, which was hooked in DoTutorialStart.
            panel.hireBtn.onReadyConfirm += DoNextStep;
            panel.trashBtn.onReadyConfirm += DoNextStep;
        }

        private void DoNextStep()
        {
            NextStep();
        }

        public void Step6Out()
        {
            this.tutorial6.SetActive(false);
            var panel = GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel;
            panel.hireBtn.onReadyConfirm -= DoNextStep;
            panel.trashBtn.onReadyConfirm -= DoNextStep;
        }
        #endregion


    }


}
