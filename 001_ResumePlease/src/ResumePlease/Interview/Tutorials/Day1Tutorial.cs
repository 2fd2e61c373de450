/*
 * Builds a five-step tutorial whenever the current day equals the configured day; it does not
 * check the skip flag. The tutorial starts when the configured character's conversation finishes.
 * Steps 1, 2 and 2_1 add no advance listener here. Step 3 advances when hire or trash becomes
 * ready to confirm, and step 4 advances when either one confirms. The hire and trash confirmations
 * also force-end the tutorial at any step, and DoTutorialEnd removes that handler again.
 */
using System;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Level.Requirements;
using ResumePlease.Interview.QA;
using ResumePlease.UI;
using ResumePlease.UI.Interview;
using ResumePlease.UI.Interview.Components;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

namespace ResumePlease.Interview.Tutorials
{
    public class Day1Tutorial : BaseTutorial
    {
        public InterviewCharacterSo character;
        public GameObject tutorial1;
        public GameObject tutorial2;
        public GameObject tutorial2_1;
        public GameObject tutorial3;
        public GameObject tutorial4;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // If the day does not match, no steps are added and no listener is subscribed.
            if (SingletonEntity<InterviewManager>.Instance.currentDay == day)
            {
                AddStep(Step1In, Step1Out);
                AddStep(Step2In, Step2Out);
                AddStep(Step2_1In, Step2_1Out);
                AddStep(Step3In, Step3Out);
                AddStep(Step4In, Step4Out);
                LevelManager.Instance.Subscribe<Event_InterviewCharacterIn>(OnCharacterIn);
            }
        }

        void OnCharacterIn(Event_InterviewCharacterIn @in)
        {
            // Characters are matched by config ID, and the day is checked again at entry time.
            if (@in.character.Config.GetID() == character.config.GetID() &&
                SingletonEntity<InterviewManager>.Instance.currentDay == day
               )
            {
                // Removing this listener means only the first matching entry arms the
                // conversation-finish listener.
                LevelManager.Instance.UnSubscribe<Event_InterviewCharacterIn>(OnCharacterIn);
                ConversationManager.Instance.Subscribe<Event_ConversationFinish>(ConversationFinish);
            }
        }

        void ConversationFinish(Event_ConversationFinish finish)
        {
            // The listener is removed before starting, so later conversations do not restart the
            // tutorial.
            ConversationManager.Instance.UnSubscribe<Event_ConversationFinish>(ConversationFinish);
            TutorialStart();
        }

        public override void DoTutorialStart()
        {
            var component = SingletonEntity<GameUIManager>.Instance.GetTopmostPanel() as InterviewUIPanel;
            component.hireBtn.onConfirm += TutorialEndForce;
            component.trashBtn.onConfirm += TutorialEndForce;
            tutorial1.SetActive(false);
            tutorial2.SetActive(false);
            tutorial2_1.SetActive(false);
            tutorial3.SetActive(false);
            tutorial4.SetActive(false);
        }

        public override void DoTutorialEnd()
        {
            // The panel is looked up again, so the force-end handlers are removed only if the same
            // interview panel is still topmost.
            var component = SingletonEntity<GameUIManager>.Instance.GetTopmostPanel() as InterviewUIPanel;
            component.hireBtn.onConfirm -= TutorialEndForce;
            component.trashBtn.onConfirm -= TutorialEndForce;
            tutorial1.SetActive(false);
            tutorial2.SetActive(false);
            tutorial2_1.SetActive(false);
            tutorial3.SetActive(false);
            tutorial4.SetActive(false);
        }

        /// <summary>
        /// This step adds no listener; something outside this class must call NextStep to leave it.
        /// </summary>
        public void Step1In()
        {
            tutorial1.gameObject.SetActive(true);
        }

        public void Step1Out()
        {
            tutorial1.gameObject.SetActive(false);
        }

        public void Step2In()
        {
            tutorial2.SetActive(true);
        }

        public void Step2Out()
        {
            tutorial2.SetActive(false);
        }

        public void Step2_1In()
        {
            tutorial2_1.SetActive(true);
        }

        public void Step2_1Out()
        {
            tutorial2_1.SetActive(false);
        }

        public void Step3In()
        {
            tutorial3.SetActive(true);
            var component = SingletonEntity<GameUIManager>.Instance.GetTopmostPanel() as InterviewUIPanel;
            // The ready-to-confirm state of either button advances to step 4, before any
            // confirmation happens.
            component.hireBtn.onReadyConfirm += DoNextStep;
            component.trashBtn.onReadyConfirm += DoNextStep;
        }

        /// <summary>
        /// One named handler, so the same delegate can be added and removed in steps 3 and 4.
        /// </summary>
        void DoNextStep()
        {
            NextStep();
        }

        public void Step3Out()
        {
            // The handlers are removed from the panel that is topmost now, which must be the panel
            // they were added to.
            var component = SingletonEntity<GameUIManager>.Instance.GetTopmostPanel() as InterviewUIPanel;
            component.hireBtn.onReadyConfirm -= DoNextStep;
            component.trashBtn.onReadyConfirm -= DoNextStep;
            tutorial3.SetActive(false);
        }

        public void Step4In()
        {
            tutorial4.SetActive(true);
            var component = SingletonEntity<GameUIManager>.Instance.GetTopmostPanel() as InterviewUIPanel;
            // Both TutorialEndForce and this handler now listen to onConfirm. Whichever one ends
            // the tutorial first, the _end guard keeps TutorialEnd to a single run.
            component.hireBtn.onConfirm += DoNextStep;
            component.trashBtn.onConfirm += DoNextStep;
        }

        public void Step4Out()
        {
            tutorial4.SetActive(false);
            var component = SingletonEntity<GameUIManager>.Instance.GetTopmostPanel() as InterviewUIPanel;
            component.hireBtn.onConfirm -= DoNextStep;
            component.trashBtn.onConfirm -= DoNextStep;
        }
    }
}
