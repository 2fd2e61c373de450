/*
 * Fills the settlement screen with interview totals from saved statistics each time it is enabled,
 * shows the rating icon, and passes the rating to the statistic manager; the next button moves on
 * to the feedback view.
 */
using ResumePlease;
using ResumePlease.Statistic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.Assessment.Step1
{
    public class DemoAssessmentStep1SettlementComponentUI : GameUIComponentBhv
    {
        public DemoAssessmentStep1ComponentUI step1ComponentUI;
        
        public TextMeshProUGUI value1;
        public TextMeshProUGUI value2;
        public TextMeshProUGUI value3;
        public TextMeshProUGUI value4;

        public Image levelIcon;
        public Button nextButton;
        
        
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            nextButton.onClick.AddListener(() => { step1ComponentUI.ShowFeedback(); });
        }


        public override void OnCmpEnable()
        {
            base.OnCmpEnable();
            Statistics statistics = SingletonEntity<GameSaveManager>.Instance.GameData.statistics;
            value1.text = statistics.totalInterviewCount.ToString();
            value2.text = statistics.totalAccurateInterviewCount.ToString();
            value3.text = statistics.totalFaultInterviewCount.ToString();
            // A total of zero is replaced by 1, so an empty history shows 0% instead of dividing
            // by zero; 7 accurate out of 9 gives 0.777…, which P0 rounds to about 78%.
            value4.text = ((float)statistics.totalAccurateInterviewCount / (float)( statistics.totalInterviewCount == 0 ? 1 : statistics.totalInterviewCount)).ToString("P0");

            var ratingConfig = statistics.GetRating();
            levelIcon.sprite = ratingConfig.icon;
            // The rating is pushed again on every enable, so it follows the latest statistics.
            SingletonEntity<GameStatisticManager>.Instance.SetRating(ratingConfig);
        }
    }
}
