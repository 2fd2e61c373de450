/*
 * Drives a demo assessment as a fixed sequence of three step components, shown one at a time.
 * OnEnter starts the review music, hides every step and calls NextStep, which shows step one. Each
 * later NextStep call hides the current step and shows the next one. Disabling the panel switches
 * the music off.
 */
using ResumePlease.UI.Assessment.Step1;
using ResumePlease.UI.Assessment.Step2;
using GardeRen4unity;
namespace ResumePlease.UI.Assessment
{
    public class DemoAssessmentPanel : GameUIPanelBhv
    {
        public DemoAssessmentStep1ComponentUI step1;
        public DemoAssessmentStep2ComponentUI step2;
        public DemoAssessmentStep3ComponentUI step3;

        /// <summary>
        /// Index of the step NextStep opens next. 0 shows step one, and each call advances it by
        /// one.
        /// </summary>
        public int currentStep = 0;

        public override UIPanelEnum PanelType
        {
            get { return UIPanelEnum.DemoAssessment; }
            set { _panelType = value; }
        }
        
        public override void OnEnter(params object[] list)
        {
            base.OnEnter(list);
            GameAudioManager.Instance.SwitchBgm(BGMTagEnum.ReviewMusic, true);
            step1.gameObject.SetActive(false);
            step2.gameObject.SetActive(false);
            step3.gameObject.SetActive(false);
            NextStep();
        }

        protected override void OnDisable()
        {
            GameAudioManager.Instance.SwitchBgm(BGMTagEnum.None, true);
            base.OnDisable();
        }

        public void NextStep()
        {
            switch (currentStep)
            {
                case 0:
                    step1.gameObject.SetActive(true);
                    break;
                case 1:
                    step1.gameObject.SetActive(false);
                    step2.gameObject.SetActive(true);
                    // Step two also begins its dialog as it appears.
                    step2.StartDialog();
                    break;
                case 2:
                    step2.gameObject.SetActive(false);
                    step3.gameObject.SetActive(true);
                    break;
                case 3:
                    step3.gameObject.SetActive(false);
                    break;
            }

            currentStep++;
        }
    }
}
