/*
 * Builds a six-step tutorial for the configured day, unless the save data asks to skip tutorials.
 * It then waits for the configured character to enter, and starts the tutorial when that
 * character's conversation finishes. Each step shows its own hint object and moves on after a
 * gameplay signal: entering QA inspect mode, taking an inspect, selecting a conversation bubble,
 * selecting a requirement that carries a QA requirement, and triggering an inspect point. A hire
 * or trash confirmation on the interview panel ends the tutorial early.
 */
using System.Collections;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Level.Requirements;
using ResumePlease.Interview.QA;
using ResumePlease.UI;
using ResumePlease.UI.Interview;
using ResumePlease.UI.Interview.Components;
using System.Linq;
using UnityEngine;

namespace ResumePlease.Interview.Tutorials
{
    public class Day13Tutorial : BaseTutorial
    {
        public QAModeBtn qaModeBtn;

        public InterviewCharacterSo character;
        public GameObject tutorial1;
        public GameObject tutorial2;
        public GameObject tutorial3;
        public GameObject tutorial4;
        public GameObject tutorial5;
        public GameObject tutorial6;

        Coroutine coroutine1;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // Both conditions must hold. If either fails, no steps are added and nothing is
            // subscribed, so this class never calls TutorialStart.
            if (GardeRen.Core.Singletons.SingletonEntity<InterviewManager>.Instance.currentDay == day && !GardeRen.Core.Singletons.SingletonEntity<GameSaveManager>.Instance.GameData.skipTutorial)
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

        private void OnCharacterIn(Event_InterviewCharacterIn @in)
        {
            // Characters are matched by config ID, and the current day must still equal the
            // configured day.
            if (@in.character.Config.GetID() == character.config.GetID() &&
                GardeRen.Core.Singletons.SingletonEntity<InterviewManager>.Instance.currentDay == day
               )
            {
                // The listener is removed, so only the first matching entry arms the
                // conversation-finish listener.
                LevelManager.Instance.UnSubscribe<Event_InterviewCharacterIn>(OnCharacterIn);
                ConversationManager.Instance.Subscribe<Event_ConversationFinish>(ConversationFinish);
            }
        }

        private void ConversationFinish(Event_ConversationFinish finish)
        {
            // The listener is removed before starting, so a later conversation cannot start the
            // tutorial a second time.
            ConversationManager.Instance.UnSubscribe<Event_ConversationFinish>(ConversationFinish);
            TutorialStart();
        }

        public override void DoTutorialStart()
        {
            // Requires the topmost panel to be an InterviewUIPanel, because the as-cast gives null
            // for any other panel.
            var component = GardeRen.Core.Singletons.SingletonEntity<GameUIManager>.Instance.GetTopmostPanel() as InterviewUIPanel;
            // A hire or trash confirmation during the tutorial force-ends it, which also runs the
            // current step's leave action.
            component.hireBtn.onConfirm += TutorialEndForce;
            component.trashBtn.onConfirm += TutorialEndForce;
            tutorial1.SetActive(false);
            tutorial2.SetActive(false);
            tutorial3.SetActive(false);
            tutorial4.SetActive(false);
            tutorial5.SetActive(false);
            tutorial6.SetActive(false);
        }

        public override void DoTutorialEnd()
        {
            tutorial1.SetActive(false);
            tutorial2.SetActive(false);
            tutorial3.SetActive(false);
            tutorial4.SetActive(false);
            tutorial5.SetActive(false);
            tutorial6.SetActive(false);
        }


        /// <summary>
        /// Step 1 adds no listener, so this class never advances it; NextStep must be called from
        /// outside.
        /// </summary>
        void Step1In()
        {
            tutorial1.SetActive(true);
        }

        void Step1Out()
        {
            tutorial1.SetActive(false);
        }


        void Step2In()
        {
            tutorial2.SetActive(true);
            InspectManager.Instance.onStateChanged += OnInspectStateChanged;
        }

        /// <summary>
        /// Only a change into the QA state advances the step. The QA mode button stays disabled
        /// through step 3 until Step3Out enables it again.
        /// </summary>
        void OnInspectStateChanged(InspectState oldState, InspectState newState)
        {
            if (newState == InspectState.QA)
            {
                qaModeBtn.Button.interactable = false;
                // NextStep runs Step2Out, which removes this handler while the handler is still
                // running.
                NextStep();
            }
        }

        void Step2Out()
        {
            tutorial2.SetActive(false);
            InspectManager.Instance.onStateChanged -= OnInspectStateChanged;
        }

        void Step3In()
        {
            tutorial3.SetActive(true);
            // The hint is parented to the CV document's tutorialPoint4 and its local position is
            // zeroed, so it sits on that point. This requires the current character's CV document
            // to use a CVDocumentBhv.
            tutorial3.transform.SetParent((LevelManager.Instance.currentInterviewCharacter
                .GetDocument<CVDocument>().documentBhv as CVDocumentBhv).tutorialPoint4);
            tutorial3.transform.localPosition = Vector3.zero;
            InspectManager.Instance.QAInspectController.onTakeInspect += OnTakeInspect;
        }

        /// <summary>
        /// Any inspect item advances the step; the item value is ignored.
        /// </summary>
        private void OnTakeInspect(InterviewQAItemEnum obj)
        {
            NextStep();
        }

        void Step3Out()
        {
            tutorial3.SetActive(false);
            InspectManager.Instance.QAInspectController.onTakeInspect -= OnTakeInspect;
            qaModeBtn.Button.interactable = true;
        }

        void Step4In()
        {
            tutorial4.SetActive(true);
            StartCoroutine(WaitForSelectInterviewAnswer());
        }

        /// <summary>
        /// The do-while waits one frame end before the first check. It then polls each frame until
        /// the click detector's selection includes a conversation bubble.
        /// </summary>
        public IEnumerator WaitForSelectInterviewAnswer()
        {
            do
            {
                yield return new WaitForEndOfFrame();
            } while (GardeRen.Core.Singletons.SingletonEntity<InterviewManager>.Instance.clickDetector.SelectParams.Any(
                        item => item is ConversationBubbleUIComponent) == false);

            NextStep();
        }
        void Step4Out()
        {
            tutorial4.SetActive(false);
            // StopAllCoroutines stops every coroutine on this behaviour, including the wait
            // coroutine, which is the one calling NextStep here.
            StopAllCoroutines();
        }

        void Step5In()
        {
            tutorial5.SetActive(true);
            StartCoroutine(WaitForSelectRequirement());
        }

        /// <summary>
        /// The coroutine finishes by itself, because NextStep is its last statement, so Step5Out
        /// has no coroutine to stop.
        /// </summary>
        public IEnumerator WaitForSelectRequirement()
        {
            do
            {
                yield return new WaitForEndOfFrame();
            } while (
                GardeRen.Core.Singletons.SingletonEntity<InterviewManager>.Instance.clickDetector.SelectParams.Any(item =>
                   item is RequirementUIComponent { qaRequirement: not null }) == false);

            NextStep();
        }

        void Step5Out()
        {
            tutorial5.SetActive(false);
        }

        void Step6In()
        {
            tutorial6.SetActive(true);
            InspectManager.Instance.Subscribe<Event_TriggerInspectPoint>(OnInspectPoint);
        }

        /// <summary>
        /// This is the last step, so any inspect point trigger ends the tutorial through NextStep.
        /// </summary>
        void OnInspectPoint(Event_TriggerInspectPoint point)
        {
            NextStep();
        }

        void Step6Out()
        {
            InspectManager.Instance.UnSubscribe<Event_TriggerInspectPoint>(OnInspectPoint);
            tutorial6.SetActive(false);
        }
    }
}
