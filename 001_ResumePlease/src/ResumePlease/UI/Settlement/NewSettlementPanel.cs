/*
 * Fills the daily settlement panel from a SettlementModel. ShowSettlement writes the pay, penalty,
 * bonus, total and accuracy labels, then SetRating picks a rating sprite from the configured
 * thresholds and SetReferral shows today's finished or overdue referral tasks. Entering starts the
 * settlement BGM and exiting clears it. The next-day button hands control to
 * GameManager.InterviewOut, and the save button pushes the Save panel. The caller supplies the
 * model, which ShowSettlement also keeps in the public settlement field.
 */
using System.Collections.Generic;
using ResumePlease.Interview;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Department;
using ResumePlease.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using GardeRen.UI;
using GardeRen4unity;
using GardeRen4unity.Localization;

namespace ResumePlease.UI.Settlement
{
    public class NewSettlementPanel : GameUIPanelBhv
    {
        [Header("每日报告")]
        [SerializeField] private Image ratingImage;
        [SerializeField] private Salary salary;
        [SerializeField] private TextMeshProUGUI salaryText;
        [SerializeField] private TextMeshProUGUI penalityText;
        [SerializeField] private TextMeshProUGUI awardText;
        [SerializeField] private TextMeshProUGUI totalText;
        [SerializeField] private TextMeshProUGUI totalPerformanceText;
        [SerializeField] private GameObject easyModeBonusPanel;

        [Header("内推")]
        [SerializeField] private GameObject peopleEnrolledPrefab;
        [SerializeField] private Transform peopleEnrolledContainer;
        [SerializeField] private Image referralResultImage;
        [SerializeField] private Sprite referralCorrectResultImage;
        [SerializeField] private Sprite referralWrongResultImage;
        [SerializeField] private LocalizationLabel1 referralBonusLocalizationLabel;
        [SerializeField] private LocalizationLabel1 referralPenaltyLocalizationLabel;
        [SerializeField] private TextMeshProUGUI referralBonusOrPenaltyTitleText;
        [SerializeField] private TextMeshProUGUI referralBonusText;
        [SerializeField] private TextMeshProUGUI expText;


        [Header("全局")]
        [SerializeField] private Button nextDay;
        [SerializeField] private Button save;

        public InterviewManager.SettlementModel settlement;

        public override UIPanelEnum PanelType => UIPanelEnum.InterviewSettlement;

        public override void OnStart()
        {
            base.OnStart();
            
            this.save.onClick.AddListener(ToSave);
            this.nextDay.onClick.AddListener(NextDay);
        }

        private void NextDay()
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

            this.salary.startValue = settlement.easyModeBonus;
            this.easyModeBonusPanel.SetActive(settlement.easyModeBonus > 0);
            // Each label pairs a count with a points amount; 8 accurate answers worth 400 read
            // "(8) 400p".
            this.salaryText.text = $"({settlement.accurateCount}) {settlement.salary}p";
            this.penalityText.text = $"({settlement.faultCount}) {settlement.penalty}p";
            this.awardText.text = $" {settlement.bounds}p";
            this.totalText.text = $"{settlement.total}p";
            // Accuracy is shown in whole percent, so 7 of 9 gives 77.78 and shows 78%. A
            // totalCount of 0 makes the float division yield NaN or infinity rather than throw.
            this.totalPerformanceText.text =
                $"{((float)settlement.accurateCount / (float)settlement.totalCount * 100):F0}%";
            SetRating(settlement);
            SetReferral(settlement);
        }

        private void SetRating(InterviewManager.SettlementModel settlement)
        {
            // Walks the configured models in list order and takes the first whose threshold the
            // accuracy meets, so the list should run from highest threshold to lowest; with
            // thresholds 90, 70, 50, an accuracy of 75 picks the second. If none matches,
            // including a NaN accuracy from a zero total, the last model is used, and an empty
            // list throws at that index.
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

        private void SetReferral(InterviewManager.SettlementModel settlement)
        {
            // Every task writes into the same labels and the same rows, so the values left showing
            // come from the last task in the list.
            var saveData = SingletonEntity<InterviewManager>.Instance.taskContext.GetTodayFinishedOrOverdueTasks();

            foreach (var task in saveData)
            {
                // Rows are existing children of the container, reused by index, and none are
                // created here. The container must hold at least as many children as there are
                // referral characters; rows past the last character are hidden.
                var count = peopleEnrolledContainer.childCount;
                var i = 0;
                foreach (var referralCharacter in task.referralCharacters)
                {
                    peopleEnrolledContainer.GetChild(i).GetComponent<PeopleEnrolledUI>().SetResult(referralCharacter);
                    i++;
                }
                for (int j = i; j < count; j++)
                {
                    peopleEnrolledContainer.GetChild(j).gameObject.SetActive(false);
                }
                var taskConfig = SingletonEntity<InterviewManager>.Instance.taskContext.GetTaskConfig(task.taskId);
                // Completed shows the configured bonus salary and exp. Failed and overdue share
                // the penalty look, with a negated salary and 0 exp. Any other state throws.
                switch (task.state)
                {
                    case InterviewDepartmentTaskProgressSaveData.TaskProgress.State.Completed:
                        referralBonusOrPenaltyTitleText.SetLocalizationLabel(referralBonusLocalizationLabel);
                        referralBonusText.text = $"{taskConfig.completeActivate.salary}p";
                        expText.text = $"{taskConfig.completeActivate.exp}exp";
                        referralResultImage.sprite = referralCorrectResultImage;
                        break;
                    case InterviewDepartmentTaskProgressSaveData.TaskProgress.State.Failed:
                    case InterviewDepartmentTaskProgressSaveData.TaskProgress.State.Overdue:
                        referralBonusOrPenaltyTitleText.SetLocalizationLabel(referralPenaltyLocalizationLabel);
                        referralBonusText.text = $"-{taskConfig.failActivate.salary}p";
                        expText.text = $"{0}exp";
                        referralResultImage.sprite = referralWrongResultImage;
                        break;
                    default:
                        throw new System.Exception("没有处理的任务状态");
                }
            }
        }
        
        private void ToSave()
        {
            SingletonEntity<GameUIManager>.Instance.PushPanel(UIPanelEnum.Save);
        }
    }
}
