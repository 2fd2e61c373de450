/*
 * Builds a five-step tutorial for the configured day, unless the save data asks to skip tutorials,
 * and starts it when the configured character's conversation finishes. Step 1 polls until the
 * selected requirement has type R10004. Step 2 waits for an inspect point trigger, and step 3
 * waits for an interview letter drag to begin. Step 4 places its hint on the CV document's
 * tutorialPoint1. Steps 4 and 5 add no advance listener here. A hire or trash confirmation ends
 * the tutorial early, and DoTutorialEnd removes those handlers.
 */
using System.Collections;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Level.Requirements;
using ResumePlease.UI;
using ResumePlease.UI.Interview.Components;
using UnityEngine;
using GardeRen.Core.Singletons;

namespace ResumePlease.Interview.Tutorials
{
    public class Day2Tutorial : BaseTutorial
    {
        public InterviewCharacterSo character;
        public GameObject tutorial1;
        public GameObject tutorial2;
        public GameObject tutorial3;
        public GameObject tutorial4;
        public GameObject tutorial5;

        /// <summary>
        /// Holds the step 1 coroutine so that Step1Out stops only that coroutine.
        /// </summary>
        Coroutine coroutine;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // When either condition fails, no steps and no subscription exist, so this tutorial
            // never starts.
            if (SingletonEntity<InterviewManager>.Instance.currentDay == day && !SingletonEntity<GameSaveManager>.Instance.GameData.skipTutorial)
            {
                AddStep(Step1In, Step1Out);
                AddStep(Step2In, Step2Out);
                AddStep(Step3In, Step3Out);
                AddStep(Step4In, Step4Out);
                AddStep(Step5In, Step5Out);
                LevelManager.Instance.Subscribe<Event_InterviewCharacterIn>(OnCharacterIn);
            }
        }

        void OnCharacterIn(Event_InterviewCharacterIn @in)
        {
            // The character must match by config ID while the current day is still the configured
            // day.
            if (@in.character.Config.GetID() == character.config.GetID() &&
                SingletonEntity<InterviewManager>.Instance.currentDay == day)
            {
                LevelManager.Instance.UnSubscribe<Event_InterviewCharacterIn>(OnCharacterIn);
                // After the first matching entry, the tutorial waits for the end of that
                // character's conversation.
                ConversationManager.Instance.Subscribe<Event_ConversationFinish>(ConversationFinish);
            }
        }

        void ConversationFinish(Event_ConversationFinish finish)
        {
            ConversationManager.Instance.UnSubscribe<Event_ConversationFinish>(ConversationFinish);
            TutorialStart();
        }

        public override void DoTutorialStart()
        {
            // Requires an InterviewUIPanel on top of the UI stack; for any other panel the as-cast
            // gives null.
            var component = SingletonEntity<GameUIManager>.Instance.GetTopmostPanel() as UI.Interview.InterviewUIPanel;
            component.hireBtn.onConfirm += TutorialEndForce;
            component.trashBtn.onConfirm += TutorialEndForce;
            tutorial1.SetActive(false);
            tutorial2.SetActive(false);
            tutorial3.SetActive(false);
            tutorial4.SetActive(false);
            tutorial5.SetActive(false);
        }

        public override void DoTutorialEnd()
        {
            // The force-end handlers are removed from whichever panel is topmost at the end, which
            // must be the panel they were added to.
            var component = SingletonEntity<GameUIManager>.Instance.GetTopmostPanel() as UI.Interview.InterviewUIPanel;
            component.hireBtn.onConfirm -= TutorialEndForce;
            component.trashBtn.onConfirm -= TutorialEndForce;
            tutorial1.SetActive(false);
            tutorial2.SetActive(false);
            tutorial3.SetActive(false);
            tutorial4.SetActive(false);
            tutorial5.SetActive(false);
        }

        public void Step1In()
        {
            tutorial1.gameObject.SetActive(true);
            coroutine = StartCoroutine(WaitForSelectRequirement());
        }

        /// <summary>
        /// Checks at each frame end. Both the selected component and its requirement must be
        /// non-null before the type is compared; anything else keeps the loop waiting.
        /// </summary>
        public IEnumerator WaitForSelectRequirement()
        {
            while (true)
            {
                yield return new WaitForEndOfFrame();
                var requirementUIComponent =
                    SingletonEntity<InterviewManager>.Instance.clickDetector.GetSelectingRequirement();
                if (requirementUIComponent != null && requirementUIComponent.requirement != null)
                {
                    if (requirementUIComponent.requirement.type == RequirementEnum.R10004)
                    {
                        break;
                    }
                }
            }

            // NextStep runs Step1Out, which stops this same coroutine, and the coroutine has no
            // work left after this call.
            NextStep();
        }


        public void Step1Out()
        {
            tutorial1.gameObject.SetActive(false);
            // A force-end during step 1 also goes through this method, so the polling stops even
            // when no requirement was selected.
            StopCoroutine(coroutine);
        }


        public void Step2In()
        {
            tutorial2.SetActive(true);
            // Any inspect point trigger advances to step 3.
            InspectManager.Instance.Subscribe<Event_TriggerInspectPoint>(OnInspectPoint);
        }

        void OnInspectPoint(Event_TriggerInspectPoint point)
        {
            NextStep();
        }

        public void Step2Out()
        {
            InspectManager.Instance.UnSubscribe<Event_TriggerInspectPoint>(OnInspectPoint);
            tutorial2.SetActive(false);
        }

        public void Step3In()
        {
            // Subscribes before showing the hint; the first drag that begins on an interview
            // letter advances the step.
            SingletonEntity<GameUIManager>.Instance.Subscribe<UIEvent_InterviewLetterBeginDrag>(OnBeginDrag);
            tutorial3.SetActive(true);
        }

        private void OnBeginDrag(UIEvent_InterviewLetterBeginDrag drag)
        {
            NextStep();
        }

        public void Step3Out()
        {
            SingletonEntity<GameUIManager>.Instance.UnSubscribe<UIEvent_InterviewLetterBeginDrag>(OnBeginDrag);
            tutorial3.SetActive(false);
        }

        public void Step4In()
        {
            tutorial4.SetActive(true);
            // Requires the current character's CV document to use a CVDocumentBhv; the hint is
            // moved onto its tutorialPoint1 with a zero local offset.
            Transform parent =
                (LevelManager.Instance.currentInterviewCharacter.GetDocument(DocumentEnum.CV)
                    .documentBhv as CVDocumentBhv).tutorialPoint1;
            tutorial4.transform.SetParent(parent);
            tutorial4.transform.localPosition = Vector3.zero;
        }

        public void Step4Out()
        {
            tutorial4.SetActive(false);
        }

        /// <summary>
        /// The last step; leaving it ends the tutorial, and nothing in this class calls NextStep
        /// for it.
        /// </summary>
        public void Step5In()
        {
            tutorial5.SetActive(true);
        }

        public void Step5Out()
        {
            tutorial5.SetActive(false);
        }
    }
}
