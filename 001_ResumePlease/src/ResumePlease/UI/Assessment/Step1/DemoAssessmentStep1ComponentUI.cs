/*
 * Drives the first assessment step's view: ShowFeedback swaps the settlement view for the feedback
 * view, and NextStep hides the feedback and hands control to the owning assessment panel cached on
 * awake.
 */
using UnityEngine;
using GardeRen.UI;
using DG.Tweening;
using GardeRen4unity;
using ResumePlease.Statistic;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.Assessment.Step1
{
    public class DemoAssessmentStep1ComponentUI : GameUIComponentBhv
    {
        public DemoAssessmentStep1SettlementComponentUI settlement;
        public DemoAssessmentStep1FeedbackComponentUI feedback;

        DemoAssessmentPanel _demoAssessmentPanel;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // The cast yields null when Panel is another type, so NextStep depends on this
            // component sitting on a DemoAssessmentPanel.
            _demoAssessmentPanel = Panel as DemoAssessmentPanel;
        }

        public override void OnCmpEnable()
        {
            base.OnCmpEnable();
        }

        public void ShowFeedback()
        {
            settlement.gameObject.SetActive(false);
            feedback.gameObject.SetActive(true);
        }

        public void NextStep()
        {
            // 新手教程环节一完成
            feedback.gameObject.SetActive(false);
            _demoAssessmentPanel.NextStep();
        }
    }
}
