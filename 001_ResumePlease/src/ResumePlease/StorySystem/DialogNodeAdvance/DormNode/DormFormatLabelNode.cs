/*
 * Dialog label node whose text parameters are filled at display time from dorm and save data. Each
 * entry in formatTypes produces one string, in list order, and the result replaces whatever
 * parameters the base config carried.
 */
using System.Collections.Generic;
using ResumePlease.DormSystem;
using GardeRen;
using GardeRen.Core.Singletons;
using GardeRen.Localization;
using GardeRen4unity;
using GardeRen4unity.DialogSystem;
using XNode;

namespace ResumePlease.StorySystem.DialogNodeAdvance.DormNode
{
    [Node.CreateNodeMenu("Core/填值对话节点"),Node.NodeWidthAttribute(250)]
    public class DormFormatLabelNode : DialogSystemLabelNode
    {
        /// <summary>
        /// Order matters: the i-th entry becomes parameter i, so reordering the list changes which
        /// value lands in which slot of the text.
        /// </summary>
        public List<FormatType> formatTypes = new List<FormatType>();

        public enum FormatType
        {
            PlayerBI,
            Weather,
            AddBI,
            FaultAddBI,
            InterviewTotalCount,
            InterviewFaultCount,
            TotalInterviewCount,
            TotalPerformanceScore,
        }
        private void Reset()
        {
            name = "填值对话节点";
        }

        protected override DialogTextConfig GetDialogTextConfig()
        {
            var config = base.GetDialogTextConfig();
            // The array is sized to the list, so an empty list gives an empty parameter array.
            config.objParams = new string[formatTypes.Count];
            for (int i = 0; i < formatTypes.Count; i++)
            {
                switch (formatTypes[i])
                {
                    case FormatType.PlayerBI:
                        // F2 rounds to two decimals, so a BI of 3.456 becomes 3.46. AddBI and
                        // FaultAddBI use the same format.
                        config.objParams[i] = SingletonEntity<DormContext>.Instance.BI.ToString("F2");
                        break;
                    case FormatType.Weather:
                        // The translation key is this prefix plus the string form of
                        // currentWeather, so each weather value needs a matching entry in the
                        // Dialog table.
                        config.objParams[i] = GameLocalizationManager.GetTranslation("Dialog","Dialog_Dorm_Auto_"+SingletonEntity<DormContext>.Instance.currentWeather);
                        break;
                    case FormatType.AddBI:
                        config.objParams[i] = SingletonEntity<DormContext>.Instance.currentDaySettlementModel.addBi.ToString("F2");
                        break;
                    case FormatType.FaultAddBI:
                        config.objParams[i] = SingletonEntity<DormContext>.Instance.currentDaySettlementModel.faultAddBi.ToString("F2");
                        break;
                    case FormatType.InterviewFaultCount:
                        config.objParams[i] = SingletonEntity<DormContext>.Instance.currentDaySettlementModel.faultCount.ToString();
                        break;
                    case FormatType.InterviewTotalCount:
                        config.objParams[i] = SingletonEntity<DormContext>.Instance.currentDaySettlementModel.totalCount.ToString();
                        break;
                    case FormatType.TotalInterviewCount:
                        config.objParams[i] = SingletonEntity<GameSaveManager>.Instance.GameData.statistics.totalInterviewCount.ToString();
                        break;
                    case FormatType.TotalPerformanceScore:
                        // Writes the rating level from the statistics' GetRating result, not a
                        // numeric score.
                        config.objParams[i] = SingletonEntity<GameSaveManager>.Instance.GameData.statistics.GetRating().ratingLevel.ToString();
                        break;
                    default:
                        // An unhandled type logs an error and leaves its slot null.
                        Log.Error($"未处理的填值类型: {formatTypes[i]}");
                        break;
                }
            }

            return config;
        }
    }
}
