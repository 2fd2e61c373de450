/*
 * Runs the day-8 tutorial as seven ordered steps, registered only when the current day matches day
 * and skipTutorial is off. It starts once the configured character has entered and the next
 * conversation has finished. Each step's In shows one overlay and sometimes hooks the event that
 * advances it; its Out hides the overlay and removes any such hook. Confirming hire or trash at
 * any point ends the tutorial through TutorialEndForce.
 */
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Level;
using ResumePlease.UI.Interview;
using UnityEngine;
using GardeRen.Core.Singletons;

namespace ResumePlease.Interview.Tutorials
{
    public class Day8Tutorial : BaseTutorial
    {
        public InterviewCharacterSo character;
        public GameObject tutorial1;
        public GameObject tutorial2;
        public GameObject tutorial3;
        public GameObject tutorial4;
        public GameObject tutorial5;
        public GameObject tutorial6;
        public GameObject tutorial66;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            if (InterviewManager.Instance.currentDay == day && !GameSaveManager.Instance.GameData.skipTutorial)
            {
                AddStep(Step1In, Step1Out);
                AddStep(Step2In, Step2Out);
                AddStep(Step3In, Step3Out);
                AddStep(Step4In, Step4Out);
                AddStep(Step5In, Step5Out);
                AddStep(Step6In, Step6Out);
                AddStep(Step66In, Step66Out);
                LevelManager.Instance.Subscribe<Event_InterviewCharacterIn>(OnCharacterIn);
            }
        }

        /// <summary>
        /// Unsubscribes on the first match so the tutorial is armed only once. It then waits for
        /// the next Event_ConversationFinish, so the tutorial starts after that character's
        /// conversation rather than on entry.
        /// </summary>
        void OnCharacterIn(Event_InterviewCharacterIn @in)
        {
            if (@in.character.Config.GetID() == character.config.GetID() &&
                InterviewManager.Instance.currentDay == day)
            {
                LevelManager.Instance.UnSubscribe<Event_InterviewCharacterIn>(OnCharacterIn);
                ConversationManager.Instance.Subscribe<Event_ConversationFinish>(ConversationFinish);
            }
        }

        void ConversationFinish(Event_ConversationFinish finish)
        {
            ConversationManager.Instance.UnSubscribe<Event_ConversationFinish>(ConversationFinish);
            TutorialStart();
        }

        /// <summary>
        /// Expects the topmost panel to be the InterviewUIPanel; the as-cast gives null otherwise.
        /// Hooking onConfirm means a final hire or trash decision force-ends the tutorial. All
        /// overlays start hidden.
        /// </summary>
        public override void DoTutorialStart()
        {
            var panel = GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel;
            panel.hireBtn.onConfirm += TutorialEndForce;
            panel.trashBtn.onConfirm += TutorialEndForce;
            tutorial1.SetActive(false);
            tutorial2.SetActive(false);
            tutorial3.SetActive(false);
            tutorial4.SetActive(false);
            tutorial5.SetActive(false);
            tutorial6.SetActive(false);
            tutorial66.SetActive(false);
        }

        /// <summary>
        /// Mirrors DoTutorialStart: removes the same handlers from the then-topmost panel and hides
        /// every overlay.
        /// </summary>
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
            tutorial66.SetActive(false);
        }

        void Step1In()
        {
            tutorial1.SetActive(true);
            InspectManager.Instance.onStateChanged += StateChanged;
        }

        /// <summary>
        /// Advances when inspection enters InspectState.Score; Step1Out removes this handler so
        /// later state changes cannot advance again.
        /// </summary>
        private void StateChanged(InspectState oldState, InspectState newState)
        {
            if (newState == InspectState.Score)
            {
                NextStep();
            }
        }

        void Step1Out()
        {
            tutorial1.SetActive(false);
            InspectManager.Instance.onStateChanged -= StateChanged;
        }

        /// <summary>
        /// Steps 2, 4, 5 and 6 only toggle their overlay. Nothing in this class advances them;
        /// TutorialWindowUIComponent's click handler is one caller of NextStep.
        /// </summary>
        void Step2In()
        {
            tutorial2.SetActive(true);
        }

        void Step2Out()
        {
            tutorial2.SetActive(false);
        }

        void Step3In()
        {
            tutorial3.SetActive(true);
            // Reparents the overlay onto the CV document's tutorialPoint3 and zeroes its local
            // position so it sits exactly on that point.
            tutorial3.transform.SetParent((LevelManager.Instance.currentInterviewCharacter.GetDocument<CVDocument>()
                .documentBhv as CVDocumentBhv).tutorialPoint3);
            tutorial3.transform.localPosition = Vector3.zero;
            // Any nonzero current-character score skips the step at once. Otherwise OnAddScore is
            // subscribed, and only an added S10010 item advances; any other item leaves the step
            // waiting.
            if (LevelManager.Instance.scoreRequirementHandler.CurrentCharacterScore != 0)
            {
                NextStep();
            }
            else
            {
                LevelManager.Instance.scoreRequirementHandler.onAddScore += OnAddScore;
            }
        }

        void OnAddScore(InterviewScoreItemEnum item)
        {
            if (item == InterviewScoreItemEnum.S10010)
            {
                NextStep();
            }
        }

        void Step3Out()
        {
            tutorial3.SetActive(false);
            LevelManager.Instance.scoreRequirementHandler.onAddScore -= OnAddScore;
        }

        void Step4In()
        {
            tutorial4.SetActive(true);
        }

        void Step4Out()
        {
            tutorial4.SetActive(false);
        }

        void Step5In()
        {
            tutorial5.SetActive(true);
        }

        void Step5Out()
        {
            tutorial5.SetActive(false);
        }

        void Step6In()
        {
            tutorial6.SetActive(true);
        }

        void Step6Out()
        {
            tutorial6.SetActive(false);
        }

        /// <summary>
        /// Uses onReadyConfirm rather than onConfirm, so readying a hire or trash decision advances
        /// this step while the final confirm still ends the tutorial. DoNextStep is a named method
        /// so Step66Out can remove the same delegate.
        /// </summary>
        void Step66In()
        {
            tutorial66.SetActive(true);
            var panel = GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel;
            panel.hireBtn.onReadyConfirm += DoNextStep;
            panel.trashBtn.onReadyConfirm += DoNextStep;
        }

        void DoNextStep()
        {
            NextStep();
        }

        void Step66Out()
        {
            tutorial66.SetActive(false);
            var panel = GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel;
            panel.hireBtn.onReadyConfirm -= DoNextStep;
            panel.trashBtn.onReadyConfirm -= DoNextStep;
        }
    }
}
