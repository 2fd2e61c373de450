/*
 * Runs the day-9 tutorial, armed like Day8Tutorial only on its day with skipTutorial off, and
 * started after the configured character's conversation finishes. Its eight steps run in AddStep
 * order, which differs from their names: 1, 1_01, 1_02, 2, 3, 4, 1_03, 5. Two steps wait on score
 * requirements through polling coroutines kept in coroutine, and one waits for a referral code to
 * be spent. Another advances on the hire or trash ready-confirm, while a final hire or trash
 * confirm ends the tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.Level.Score;
using ResumePlease.UI.Interview;
using ResumePlease.UI.Interview.Components;
using UnityEngine;
using GardeRen.Core.Singletons;

namespace ResumePlease.Interview.Tutorials
{
    public class Day9Tutorial : BaseTutorial
    {
        public QAModeBtn qaModeBtn;
        public InterviewCharacterSo character;
        public GameObject tutorial1;
        public GameObject tutorial01;
        public GameObject tutorial02;
        public GameObject tutorial2;
        public GameObject tutorial3;
        public GameObject tutorial4;
        public GameObject tutorial03;
        public GameObject tutorial5;
        
        /// <summary>
        /// Set by OnReferral, which is subscribed in OnCmpAwake rather than at tutorial start, so a
        /// referral spent before step 3 is already recorded.
        /// </summary>
        bool hasReferred;
        /// <summary>
        /// Handle of the running score-wait coroutine; the matching Out stops it so a step that has
        /// been left cannot advance later.
        /// </summary>
        Coroutine coroutine;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            if (InterviewManager.Instance.currentDay == day && !GameSaveManager.Instance.GameData.skipTutorial)
            {
                AddStep(Step1In, Step1Out);
                AddStep(Step1_01In, Step1_01Out);
                AddStep(Step1_02In, Step1_02Out);
                AddStep(Step2In, Step2Out);
                AddStep(Step3In, Step3Out);
                AddStep(Step4In, Step4Out);
                AddStep(Step1_03In, Step1_03Out);
                AddStep(Step5In, Step5Out);
                LevelManager.Instance.Subscribe<Event_InterviewCharacterIn>(OnCharacterIn);
                InterviewManager.Instance.taskContext.onCostReferralCode += OnReferral;

            }
        }
        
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
        /// As in Day8Tutorial: expects the InterviewUIPanel on top, hooks force-end onto the hire
        /// and trash confirms, and hides all overlays.
        /// </summary>
        public override void DoTutorialStart()
        {
            var panel = GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel;
            panel.hireBtn.onConfirm += TutorialEndForce;
            panel.trashBtn.onConfirm += TutorialEndForce;
            tutorial1.SetActive(false);
            tutorial01.SetActive(false);
            tutorial02.SetActive(false);
            tutorial2.SetActive(false);
            tutorial3.SetActive(false);
            tutorial4.SetActive(false);
            tutorial5.SetActive(false);
            tutorial03.SetActive(false);
        }

        /// <summary>
        /// Also removes the referral hook added in OnCmpAwake; this is the only place it is
        /// removed.
        /// </summary>
        public override void DoTutorialEnd()
        {
            var panel = GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel;
            panel.hireBtn.onConfirm -= TutorialEndForce;
            panel.trashBtn.onConfirm -= TutorialEndForce;
            tutorial01.SetActive(false);
            tutorial02.SetActive(false);
            tutorial1.SetActive(false);
            tutorial2.SetActive(false);
            tutorial3.SetActive(false);
            tutorial4.SetActive(false);
            tutorial5.SetActive(false);
            tutorial03.SetActive(false);
            InterviewManager.Instance.taskContext.onCostReferralCode -= OnReferral;
        }

        void Step1In()
        {
            tutorial1.SetActive(true);
            InspectManager.Instance.onStateChanged += StateChanged;
        }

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
        void Step1_01In()
        {
            tutorial01.SetActive(true);
            // Parents the overlay to the CV document's tutorialPoint5 and zeroes its local
            // position to pin it there.
            tutorial01.transform.SetParent((LevelManager.Instance.currentInterviewCharacter.GetDocument<CVDocument>()
                .documentBhv as CVDocumentBhv).tutorialPoint5);
            tutorial01.transform.localPosition = Vector3.zero;
            coroutine = StartCoroutine(WaitForAddScore(InterviewScoreItemEnum.S10010));
        }

        /// <summary>
        /// Finds the requirement whose config has the given scoreItemEnum and checks Scored once
        /// per frame, advancing exactly once and then ending. StartCoroutine runs the body up to
        /// the first yield immediately, so an already scored requirement advances during the Step
        /// In call.
        /// </summary>
        public IEnumerator WaitForAddScore(InterviewScoreItemEnum item)
        {
            var scoreRequirementHandler = LevelManager.Instance.scoreRequirementHandler;
            var req = scoreRequirementHandler.ScoreRequirementsUnsafe.Find(item1 => item1.Config.scoreItemEnum == item);
            while (true)
            {
                if (req.Scored)
                {
                    NextStep();
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
        }

        void Step1_01Out()
        {
            tutorial01.SetActive(false);
            StopCoroutine(coroutine);
        }
        void Step1_02In()
        {
            tutorial02.SetActive(true);
            GradCertDocument doc = LevelManager.Instance.currentInterviewCharacter.GetDocument<GradCertDocument>();
            // Pins the overlay the same way on GradCertDocument's tutorialPoint2, this time
            // waiting for the S10030 item.
            tutorial02.transform.SetParent((doc.documentBhv as GradCertDocumentBhv).tutorialPoint2);
            tutorial02.transform.localPosition = Vector3.zero;
            coroutine = StartCoroutine(WaitForAddScore(InterviewScoreItemEnum.S10030));
        }

        void Step1_02Out()
        {
            tutorial02.SetActive(false);
            StopCoroutine(coroutine);
        }


        /// <summary>
        /// Steps 2, 4 and 5 only toggle overlays; their advance comes from outside this class.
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
            // A referral already recorded skips the step at once. Otherwise WaitForReferral polls
            // each frame and advances after OnReferral sets the flag.
            if (hasReferred)
            {
                NextStep();
            }
            else
            {
                StartCoroutine(WaitForReferral());
            }
        }

        IEnumerator WaitForReferral()
        {
            while (!hasReferred)
            {
                yield return null;
            }
            NextStep();
        }

        void OnReferral()
        {
            hasReferred = true;
        }
        void Step3Out()
        {
            tutorial3.SetActive(false);
        }

        void Step4In()
        {
            tutorial4.SetActive(true);
        }

        void Step4Out()
        {
            tutorial4.SetActive(false);
        }
        
        /// <summary>
        /// Runs seventh despite its name. Readying a hire or trash decision advances it, while the
        /// final confirm ends the tutorial. DoNextStep keeps one delegate so Step1_03Out can remove
        /// it.
        /// </summary>
        void Step1_03In()
        {
            tutorial03.SetActive(true);
            var panel = GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel;
            panel.hireBtn.onReadyConfirm += DoNextStep;
            panel.trashBtn.onReadyConfirm += DoNextStep;
        }

        void Step1_03Out()
        {
            tutorial03.SetActive(false);
            var panel = GameUIManager.Instance.GetTopmostPanel() as InterviewUIPanel;
            panel.hireBtn.onReadyConfirm -= DoNextStep;
            panel.trashBtn.onReadyConfirm -= DoNextStep;
        }
        void Step5In()
        {
            tutorial5.SetActive(true);
        }

        void DoNextStep()
        {
            NextStep();
        }

        void Step5Out()
        {
            tutorial5.SetActive(false);
        }
    }
}
