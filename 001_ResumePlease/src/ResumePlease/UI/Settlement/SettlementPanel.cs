/*
 * Daily report panel. ShowSettlement writes the pay, penalty, bonus, total and accuracy labels
 * from a SettlementModel and picks a rating sprite from configured thresholds. Entering starts the
 * settlement BGM and exiting clears it. The next-day button calls GameManager.InterviewOut, and
 * the save button pushes the Save panel.
 */
using UnityEngine.UI;
using UnityEngine;

using ResumePlease.Interview;
using System.Collections.Generic;
using ResumePlease.Interview.Configs;
using TMPro;
using GardeRen.Core.Singletons;
using GardeRen.UI;
using GardeRen4unity;

namespace ResumePlease.UI.Settlement
{
    public class SettlementPanel : GameUIPanelBhv
    {
        public Image ratingImage;
        public Salary salary;
        public TextMeshProUGUI salaryText;
        public TextMeshProUGUI penalityText;
        public TextMeshProUGUI awardText;
        public TextMeshProUGUI totalText;
        public TextMeshProUGUI totalPerformanceText;

        public GameObject easyModeBonusPanel;
        public Button nextDay;
        public Button save;



        public InterviewManager.SettlementModel settlement;
        public override void OnStart()
        {
            base.OnStart();
            this.save.onClick.AddListener(ToSave);
            this.nextDay.onClick.AddListener(NextDay);

        }

        void NextDay()
        {


            SingletonEntity<GameManager>.Instance.InterviewOut();
        }

        public override void OnEnter(params object[] list)
        {
            SingletonGlobalBehaviour<GameAudioManager>.Instance.SwitchBgm(BGMTagEnum.Settlement);
            base.OnEnter(list);
         
        }

        public override void OnExit()
        {
            SingletonGlobalBehaviour<GameAudioManager>.Instance.SwitchBgm(BGMTagEnum.None);
            base.OnExit();
        }

        public void ShowSettlement(InterviewManager.SettlementModel settlement)
        {
            this.settlement = settlement;

            // The easy-mode bonus seeds the salary widget, and its panel shows only when the bonus
            // is positive.
            this.salary.startValue = settlement.easyModeBonus;
            this.easyModeBonusPanel.SetActive(settlement.easyModeBonus > 0);
            this.salaryText.text = $"({settlement.accurateCount}) {settlement.salary}p";
            this.penalityText.text = $"({settlement.faultCount}) {settlement.penalty}p";
            this.awardText.text = $" {settlement.bounds}p";
            this.totalText.text = $"{settlement.total}p";
            // Rounded to whole percent, so 3 of 4 shows 75%. A totalCount of 0 yields NaN or
            // infinity rather than an exception.
            this.totalPerformanceText.text =
                $"{((float)settlement.accurateCount / (float)settlement.totalCount * 100):F0}%";
            SetRating(settlement);
        }

        private void SetRating(InterviewManager.SettlementModel settlement)
        {
            // The first model in list order whose threshold the accuracy meets wins; thresholds
            // 90, 70, 50 with accuracy 60 select the third. No match falls back to the last entry,
            // which requires a non-empty list.
            List<SettlementRatingModel> models = GameManager.Setting.settlementRatingModel;
            float accuracy = (float)settlement.accurateCount / (float)settlement.totalCount * 100;
            for (int i = 0; i < models.Count; i++)
            {
                if (accuracy >= models[i].ratingRatingThresholds)
                {
                    ratingImage.sprite = models[i].ratingRatingImages;
                    return;
                }
            }
            ratingImage.sprite = models[models.Count - 1].ratingRatingImages;
        }

        void ToSave()
        {
            SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.Save);
        }

    }
}
