/*
 * Runs a five-step tutorial on one configured day for one interview character, using the same
 * arming path as the other day tutorials. It only arms when the day matches and tutorials aren't
 * skipped, then waits for the character's entry and the following conversation to finish before
 * TutorialStart. Steps 1 and 2 poll the click detector each frame until the right requirement or
 * school-name field is selected, and each step stores its coroutine handle so its Out method can
 * stop it. Steps 3 to 5 advance on an inspect point, a letter drag and a hire/trash ready signal.
 * Confirming hire or trash calls TutorialEndForce.
 */
using System.Collections;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Level.Requirements;
using ResumePlease.UI.Interview;
using ResumePlease.UI.Interview.Components;
using UnityEngine;
using GardeRen.Core.Singletons;

namespace ResumePlease.Interview.Tutorials
{
    public class Day4Tutorial: BaseTutorial
    {
        public InterviewCharacterSo character;
        public GameObject tutorial1;
        public GameObject tutorial2;
        public GameObject tutorial3;
        public GameObject tutorial4;
        public GameObject tutorial5;
        /// <summary>
        /// Handle for the step 1 requirement poll, stopped in Step1Out.
        /// </summary>
        private Coroutine coroutine;
        /// <summary>
        /// Handle for the step 2 field poll, stopped in Step2Out.
        /// </summary>
        private Coroutine coroutine2;

        #region LifeCycle
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // Nothing is registered unless the current day is this tutorial's day and skipping is
            // off.
            if (InterviewManager.Instance.currentDay == day && !GameSaveManager.Instance.GameData.skipTutorial)
            {
                AddStep(Step1In, Step1Out);
                AddStep(Step2In, Step2Out);
                AddStep(Step3In, Step3Out);
                AddStep(Step4In, Step4Out);
                AddStep(Step5In, Step5Out);
                LevelManager.Instance.Subscribe<Event_InterviewCharacterIn>(OnCharacterIn);
            }
        }

        private void OnCharacterIn(Event_InterviewCharacterIn in1)
        {
            // The first matching entry swaps this listener for a one-shot conversation-finish
            // listener.
            if (in1.character.Config.GetID() == character.config.GetID() && InterviewManager.Instance.currentDay == day)
            {
                LevelManager.Instance.UnSubscribe<Event_InterviewCharacterIn>(OnCharacterIn);
                ConversationManager.Instance.Subscribe<Event_ConversationFinish>(ConversationFinish);
            }
        }
        private void ConversationFinish(Event_ConversationFinish finish)
        {
            // Unsubscribing first makes only one conversation finish start the tutorial.
            ConversationManager.Instance.UnSubscribe<Event_ConversationFinish>(ConversationFinish);
            TutorialStart(null);
        }

        public override void DoTutorialStart()
        {
            var panel = GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel;
            // These handlers are removed in DoTutorialEnd from the topmost panel at that time.
            panel.hireBtn.onConfirm += TutorialEndForce;
            panel.trashBtn.onConfirm += TutorialEndForce;

            tutorial1.SetActive(false);
            tutorial2.SetActive(false);
            tutorial3.SetActive(false);
            tutorial4.SetActive(false);
            tutorial5.SetActive(false);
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
        }
        public void Step1In()
        {
            this.tutorial1.gameObject.SetActive(true);
            // The handle is kept so Step1Out can stop this poll when the step ends.
            coroutine = StartCoroutine(WaitForSelectRequirement());
        }

        public IEnumerator WaitForSelectRequirement()
        {
            RequirementUIComponent component;
            do
            {
                yield return new WaitForEndOfFrame();
                // The selection is re-read every frame because the player can change it at any
                // time.
                component = InterviewManager.Instance.clickDetector.GetSelectingRequirement();
            }
            while (component == null || component.requirement == null || component.requirement.type != RequirementEnum.R10002);
            NextStep();
        }

        public void Step1Out()
        {
            this.tutorial1.gameObject.SetActive(false);
            StopCoroutine(coroutine);
        }

        public void Step2In()
        {
            this.tutorial2.SetActive(true);
            coroutine2 = StartCoroutine(WaitForSelectText());
            // The hint is attached to the CV document's second tutorial anchor and zeroed so it
            // sits exactly on it.
            this.tutorial2.transform.SetParent((LevelManager.Instance.currentInterviewCharacter.GetDocument<CVDocument>().documentBhv as CVDocumentBhv).tutorialPoint2);
            this.tutorial2.transform.localPosition = Vector3.zero;
        }

        public IEnumerator WaitForSelectText()
        {
            // Both fields are resolved once when the coroutine starts, from the character current
            // at that moment.
            TextDocumentFieldBhv bhv1 = LevelManager.Instance.currentInterviewCharacter.GetDocument<CVDocument>().schoolName.Bhv;
            TextDocumentFieldBhv bhv2 = LevelManager.Instance.currentInterviewCharacter.GetDocument<GradCertDocument>().schoolName.Bhv;
            do
            {
                yield return new WaitForEndOfFrame();
            }
            while (!InterviewManager.Instance.clickDetector.HasSelecting(bhv1) && !InterviewManager.Instance.clickDetector.HasSelecting(bhv2));
            NextStep();
        }

        public void Step2Out()
        {
            this.tutorial2.SetActive(false);
            StopCoroutine(coroutine2);
        }

        public void Step3In()
        {
            this.tutorial3.SetActive(true);
            // Any inspect point triggered during this step advances it.
            InspectManager.Instance.Subscribe<Event_TriggerInspectPoint>(OnInspectPoint);
        }

        private void OnInspectPoint(Event_TriggerInspectPoint point)
        {
            NextStep();
        }

        public void Step3Out()
        {
            InspectManager.Instance.UnSubscribe<Event_TriggerInspectPoint>(OnInspectPoint);
            this.tutorial3.SetActive(false);
        }

        public void Step4In()
        {
            // The first letter drag advances this step; Step4Out removes the listener.
            GameUIManager.Instance.Subscribe<UIEvent_InterviewLetterBeginDrag>(OnBeginDrag);
            this.tutorial4.SetActive(true);
        }

        private void OnBeginDrag(UIEvent_InterviewLetterBeginDrag drag)
        {
            NextStep();
        }

        public void Step4Out()
        {
            GameUIManager.Instance.UnSubscribe<UIEvent_InterviewLetterBeginDrag>(OnBeginDrag);
            this.tutorial4.SetActive(false);
        }

        public void Step5In()
        {
            this.tutorial5.SetActive(true);
            var panel = GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel;
            // Either button's ready signal advances; a full confirm goes through TutorialEndForce
            // instead.
            panel.hireBtn.onReadyConfirm += DoNextStep;
            panel.trashBtn.onReadyConfirm += DoNextStep;
        }

        private void DoNextStep()
        {
            NextStep();
        }

        public void Step5Out()
        {
            this.tutorial5.SetActive(false);
            var panel = GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel;
            panel.hireBtn.onReadyConfirm -= DoNextStep;
            panel.trashBtn.onReadyConfirm -= DoNextStep;
        }
        #endregion
    }


}
