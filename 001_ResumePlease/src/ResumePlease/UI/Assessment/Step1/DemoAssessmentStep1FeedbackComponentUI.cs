/*
 * Builds the success and fault feedback text for step 1 of the demo assessment each time the
 * component is enabled. It first gathers, from the saved interview history, the character configs
 * of records marked as hired that resolve in the character table and are flagged special. It then
 * walks the success and fault feedback lists in the demo assessment config. For each listed
 * character found in that gathered set, it appends the character's special name and label text as
 * one line. The head labels show the accurate and fault counts from saved statistics, and the next
 * button returns control to step1ComponentUI.NextStep.
 */
using System.Linq;
using System.Text;
using ResumePlease;
using ResumePlease.Interview.Configs;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

namespace ResumePlease.UI.Assessment.Step1
{
    public class DemoAssessmentStep1FeedbackComponentUI : GameUIComponentBhv
    {
        public DemoAssessmentStep1ComponentUI step1ComponentUI;

        public TextMeshProUGUI successTextLabel;
        public TextMeshProUGUI faultTextLabel;
        public Button nextButton;


        public StringBuilder successTextBuilder;
        public StringBuilder faultTextBuilder;
        public TextMeshProUGUI successHeadLabel;
        public TextMeshProUGUI faultHeadLabel;

        /// <summary>
        /// Read through the save manager singleton on every access, so the counts always come from
        /// the current save data.
        /// </summary>
        private Statistics statistics => SingletonEntity<GameSaveManager>.Instance.GameData.statistics;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();

            nextButton.onClick.AddListener(() => { step1ComponentUI.NextStep(); });
            successTextLabel.SetLocalizationFont();
            faultTextLabel.SetLocalizationFont();
        }

        public override void OnCmpEnable()
        {
            base.OnCmpEnable();

            //统计成功次数
            var recordCharacterConfigs = SingletonEntity<GameSaveManager>.Instance.GameData.recordsHistories
                .Where(item=>item.Hire).Select(item =>
                {
                    // When the id is missing from the table, TryGetValue leaves the config null;
                    // the following Where drops those nulls along with non-special characters.
                    SingletonEntity<GameConfigManager>.Instance.characters.TryGetValue(item.characterId, out InterviewCharacterConfig interviewCharacterConfig);
                    return interviewCharacterConfig;
                }).Where(item=> item != null && item.special).Select(item=>item).ToList();
            successHeadLabel.SetLocalizationLabelFormat(GameManager.Setting.demoAssessmentConfig.successTextHeadLabel,statistics.totalAccurateInterviewCount);
            // A fresh builder on every enable keeps text from an earlier showing from piling up.
            successTextBuilder = new StringBuilder();
            foreach (var item in GameManager.Setting.demoAssessmentConfig.feedbackInterivewCharacterConfigSuccess)
            {
                // Matching is by GetID, so repeated hires of one character still add only one
                // line, because each config entry is visited once.
                var result = recordCharacterConfigs.Find((item1 => item1.GetID() == item.character.config.GetID()));
                if (result != null)
                {
                    successTextBuilder.Append(item.character.config.specialConfig.name);
                    successTextBuilder.Append(item.label1.Value);
                    successTextBuilder.Append("\r\n");
                }
            }

            // When nothing matched, the label gets a single space rather than empty text.
            if (successTextBuilder.Length == 0)
            {
                successTextBuilder.Append(" ");
            }
            successTextLabel.text = successTextBuilder.ToString();
            
            //统计失败次数
            faultHeadLabel.SetLocalizationLabelFormat(GameManager.Setting.demoAssessmentConfig.faultTextHeadLabel,statistics.totalFaultInterviewCount);
            faultTextBuilder = new StringBuilder();
            foreach (var item in GameManager.Setting.demoAssessmentConfig.feedbackInterivewCharacterConfigFault)
            {
                // The fault list is matched against the same hired, special set that the success
                // list uses.
                var result = recordCharacterConfigs.Find((item1 => item1.GetID() == item.character.config.GetID()));
                if (result != null)
                {
                    faultTextBuilder.Append(item.character.config.specialConfig.name);
                    faultTextBuilder.Append(item.label1.Value);
                    faultTextBuilder.Append("\r\n");
                }
            }
            
            if (faultTextBuilder.Length == 0)
            {
                faultTextBuilder.Append(" ");
            }
            faultTextLabel.text = faultTextBuilder.ToString();
        }
        
        
        
    }
}
