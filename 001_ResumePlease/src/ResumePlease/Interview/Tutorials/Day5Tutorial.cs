/*
 * Runs a three-step tutorial on one configured day for one interview character. It arms on the day
 * alone, with no skip-tutorial check. After that character enters and the following conversation
 * finishes, it calls TutorialStart. Step 1 waits until the mental certificate's date field is
 * among the selected fields, and step 2 waits until the level's current-date field is selected.
 * Step 3 waits for any inspect point. Confirming hire or trash ends the tutorial through
 * TutorialEndForce, and each Out method hides its hint and stops its coroutine or listener.
 */
using System.Collections;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Interview.Level;
using ResumePlease.UI.Interview;
using UnityEngine;
using System.Linq;

namespace ResumePlease.Interview.Tutorials
{
    public class Day5Tutorial: BaseTutorial
    {
        public InterviewCharacterSo character;
        public GameObject tutorial1;
        public GameObject tutorial2;
        public GameObject tutorial3;
        /// <summary>
        /// Handle for the step 1 poll, stopped in Step1Out.
        /// </summary>
        private Coroutine coroutine;
        /// <summary>
        /// Handle for the step 2 poll, stopped in Step2Out.
        /// </summary>
        private Coroutine coroutine2;

        #region LifeCycle
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // Unlike days 3 and 4, only the day is checked here, so the skip-tutorial setting does
            // not stop these steps from being registered.
            if (InterviewManager.Instance.currentDay == day)
            {
                AddStep(Step1In, Step1Out);
                AddStep(Step2In, Step2Out);
                AddStep(Step3In, Step3Out);
                LevelManager.Instance.Subscribe<Event_InterviewCharacterIn>(OnCharacterIn);
            }
        }

        private void OnCharacterIn(Event_InterviewCharacterIn in1)
        {
            // Matching by config ID and day, then unsubscribing, lets only the first matching
            // entry arm the conversation listener.
            if (in1.character.Config.GetID() == character.config.GetID() && InterviewManager.Instance.currentDay == day)
            {
                LevelManager.Instance.UnSubscribe<Event_InterviewCharacterIn>(OnCharacterIn);
                ConversationManager.Instance.Subscribe<Event_ConversationFinish>(ConversationFinish);
            }
        }
        private void ConversationFinish(Event_ConversationFinish finish)
        {
            // Unsubscribing before TutorialStart keeps later conversations from starting it again.
            ConversationManager.Instance.UnSubscribe<Event_ConversationFinish>(ConversationFinish);
            TutorialStart(null);
        }

        public override void DoTutorialStart()
        {
            var panel = GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel;
            // Removed again in DoTutorialEnd; a confirm during any step ends the tutorial early.
            panel.hireBtn.onConfirm += TutorialEndForce;
            panel.trashBtn.onConfirm += TutorialEndForce;

            tutorial1.SetActive(false);
            tutorial2.SetActive(false);
            tutorial3.SetActive(false);
        }

        public override void DoTutorialEnd()
        {
            var panel = GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel;
            panel.hireBtn.onConfirm -= TutorialEndForce;
            panel.trashBtn.onConfirm -= TutorialEndForce;

            tutorial1.SetActive(false);
            tutorial2.SetActive(false);
            tutorial3.SetActive(false);
        }
        public void Step1In()
        {
            this.tutorial1.SetActive(true);
            coroutine = StartCoroutine(WaitForSelectText());
            // The hint is parented to the mental certificate's tutorial anchor and zeroed there,
            // so it follows that document.
            this.tutorial1.transform.SetParent((LevelManager.Instance.currentInterviewCharacter.GetDocument<MentalCertDocument>().documentBhv as MentalCertDocumentBhv).tutorialPoint1);
            this.tutorial1.transform.localPosition = Vector3.zero;
        }

        public IEnumerator WaitForSelectText()
        {
            // The date field is resolved once, from the character current when the step begins.
            TextDocumentFieldBhv bhv1 = LevelManager.Instance.currentInterviewCharacter.GetDocument<MentalCertDocument>().date.Bhv;
            BaseDocumentFieldBhv[] bhvs;
            do
            {
                yield return new WaitForEndOfFrame();
                bhvs = InterviewManager.Instance.clickDetector.GetSelectingFields();
            }
            while (bhvs == null || bhvs.Length == 0 || !bhvs.Contains(bhv1));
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
            coroutine2 = StartCoroutine(WaitForSelectCurrentDate());
        }

        public IEnumerator WaitForSelectCurrentDate()
        {
            do
            {
                yield return new WaitForEndOfFrame();
            }
            while (!InterviewManager.Instance.clickDetector.HasSelecting(LevelManager.Instance.currentDateDocumentField.Bhv));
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
            // Any triggered inspect point ends the last step.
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
        #endregion
    }


}
