/*
 * Runs a linear sequence of tutorial steps, each a pair of enter and leave callbacks registered
 * with AddStep. TutorialStart activates the object and lets the subclass reset its visuals, then
 * enters step 0. NextStep leaves the current step and enters the next one, or ends the tutorial
 * after the last step. The _end flag makes ending happen once, whether the last step finishes or
 * the tutorial is forced to end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.Interview.Tutorials
{
    public abstract class BaseTutorial : GameUIComponentBhv
    {
        //强制脱离教程用的确认窗口，因为教程按钮经常放置在UI图层下方
        public GameObject tutorialWindow;
        /// <summary>
        /// Optional; when assigned, a click on it forces the tutorial to end through
        /// TutorialEndForce.
        /// </summary>
        public Button tutorialForceConfirmButton;
        public int day;

        /// <summary>
        /// Callback passed to TutorialStart and run once, after DoTutorialEnd, when the tutorial
        /// ends.
        /// </summary>
        private System.Action tutorialEndAction;
        /// <summary>
        /// Index of the step whose enter action has run and whose leave action has not yet run.
        /// </summary>
        protected int currentStep = 0;
        protected List<TutorialStep> tutorialSteps = new List<TutorialStep>();
        /// <summary>
        /// Set by the first TutorialEnd; TutorialEnd and TutorialEnd force both check it, so a late
        /// event cannot rerun leave or end actions.
        /// </summary>
        private bool _end;
        public abstract void DoTutorialStart();
        public abstract void DoTutorialEnd();

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
        }

        /// <summary>
        /// Precondition: at least one step must be added before this call, because step 0 is
        /// entered directly. DoTutorialStart runs before step 0 enters, so subclasses can hide
        /// every hint first.
        /// </summary>
        public void TutorialStart(Action callBack = null)
        {
            tutorialForceConfirmButton?.onClick.AddListener(() => { TutorialEndForce(); });
            tutorialEndAction = callBack;
            gameObject.SetActive(true);
            DoTutorialStart();
            currentStep = 0;
            tutorialSteps[currentStep].inAction.Invoke();
        }

        public void TutorialEndForce()
        {
            if (_end)
            {
                return;
            }

            // The current step's leave action runs before ending, so the listeners that step added
            // are removed.
            tutorialSteps[currentStep].outAction.Invoke();
            TutorialEnd();
        }

        public void OpenTutorialEndForceWindow()
        {
            tutorialWindow.SetActive(true);
        }

        public void TutorialEnd()
        {
            if (_end)
            {
                return;
            }

            _end = true;
            gameObject.SetActive(false);
            DoTutorialEnd();
            tutorialEndAction?.Invoke();
        }

        /// <summary>
        /// Example with 5 steps at index 4: step 4 leaves, currentStep becomes 5, and 5 &lt; 5 is
        /// false, so TutorialEnd runs instead of another enter action.
        /// </summary>
        public void NextStep()
        {
            tutorialSteps[currentStep].outAction.Invoke();
            currentStep++;
            if (currentStep < tutorialSteps.Count)
            {
                tutorialSteps[currentStep].inAction.Invoke();
            }
            else
            {
                TutorialEnd();
            }
        }

        /// <summary>
        /// Steps run in the order they are added.
        /// </summary>
        public void AddStep(Action inAction, Action outAction)
        {
            TutorialStep step = new TutorialStep();
            step.inAction = inAction;
            step.outAction = outAction;
            tutorialSteps.Add(step);
        }
    }

    public class TutorialStep
    {
        public Action inAction;
        public Action outAction;
    }
}
