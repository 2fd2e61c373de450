/*
 * Keeps the player's game statistics in the save data and reports each updated value to
 * statsService. Writes go through GameSaveManager.Instance.SavePlayerData so the totals survive a
 * restart. SetStatistic applies one of two update rules, chosen by statistic type: single values
 * keep the largest value ever reported, and sum values add each report to the stored total.
 * SetDayStatistic and SetRating only turn game events into statistic types and values for
 * SetStatistic.
 */
using GardeRen;
using static ResumePlease.Statistics;
using UnityEngine;
using GardeRen.Core.Singletons;
using ResumePlease.Interview.Configs;

namespace ResumePlease.Statistic
{
    public class GameStatisticManager : SingletonEntity<GameStatisticManager>
    {
        /// <summary>
        /// This is read again on each access, so it always uses the save data GameSaveManager
        /// currently holds rather than a cached copy.
        /// </summary>
        PlayerStatisticData _playerStatisticData => GameSaveManager.Instance.PlayerData.statisticData;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
        }

        public override void OnEnable()
        {
            base.OnEnable();
        }

        /// <summary>
        /// Counts how many times each ending has been reached. The first occurrence creates the
        /// entry with 1, and the save is written on every call.
        /// </summary>
        public void AddEndingData(GameEndingEnum ending)
        {
            if (_playerStatisticData.endingData.ContainsKey(ending))
            {
                _playerStatisticData.endingData[ending]++;
            }
            else
            {
                _playerStatisticData.endingData[ending] = 1;
            }
            GameSaveManager.Instance.SavePlayerData();
        }


        /// <summary>
        /// Builds the per-day types from the day number, so day 3 gives enum values 30 and 31. The
        /// salary is added to the running SumSalary total, so calling this twice for the same day
        /// adds its salary twice. A computed value that matches no case in SetStatistic is ignored.
        /// </summary>
        public void SetDayStatistic(int day, int count,int salary)
        {
            var countType = (GameStatisticType)(day * 10);
            var playerType = (GameStatisticType)(day * 10 + 1);
            SetStatistic(countType, count);
            SetStatistic(playerType, 1);

            SetStatistic(GameStatisticType.SumSalary, salary);
        }
        /// <summary>
        /// Entries are keyed by the enum member's name string, so renaming a member starts a new
        /// entry in the save data and in statsService. Types that match none of the cases change
        /// nothing.
        /// </summary>
        public void SetStatistic(GameStatisticType type, int value)
        {
            switch (type)
            {
                // 单次数值
                case GameStatisticType.StartGame:
                case GameStatisticType.Day1Count:
                case GameStatisticType.Day2Count:
                case GameStatisticType.Day3Count:
                case GameStatisticType.Day4Count:
                case GameStatisticType.Day5Count:
                case GameStatisticType.Day6Count:
                case GameStatisticType.Day1Player:
                case GameStatisticType.Day2Player:
                case GameStatisticType.Day3Player:
                case GameStatisticType.Day4Player:
                case GameStatisticType.Day5Player:
                case GameStatisticType.Day6Player:
                case GameStatisticType.Day7Count:
                case GameStatisticType.Day7Player:
                case GameStatisticType.K88:
                case GameStatisticType.T91:
                case GameStatisticType.DemoEnd:
                case GameStatisticType.End3_1:
                case GameStatisticType.End3_2:
                case GameStatisticType.EndSelectK88:
                case GameStatisticType.EndSelectT91:
                case GameStatisticType.EndSelectPlayer:
                case GameStatisticType.RatingA:
                case GameStatisticType.RatingB:
                case GameStatisticType.RatingC:
                case GameStatisticType.RatingD:
                case GameStatisticType.EndA:
                case GameStatisticType.EndB:
                case GameStatisticType.EndC:
                case GameStatisticType.EndD:
                case GameStatisticType.EndE:
                case GameStatisticType.EndF:
                case GameStatisticType.EndG:
                case GameStatisticType.End1:
                case GameStatisticType.End2:
                case GameStatisticType.EndPass:
                case GameStatisticType.End1_2:
                    // Keep-the-maximum rule: a smaller or equal value leaves the stored one
                    // untouched and skips the save. For example, if 5 is stored and 3 is reported,
                    // 5 stays.
                    if (_playerStatisticData.statisticData.ContainsKey(type.ToString()))
                    {
                        if (_playerStatisticData.statisticData[type.ToString()] < value)
                        {
                            _playerStatisticData.statisticData[type.ToString()] = value;
                            GameSaveManager.Instance.SavePlayerData();
                        }
                    }
                    else
                    {
                        _playerStatisticData.statisticData[type.ToString()] = value;
                        GameSaveManager.Instance.SavePlayerData();
                    }
                    // The stored value is logged and sent, not the argument, so in the example
                    // above the service receives 5.
                    Log.Debug(
                        $"GameStatisticManager: SetStatistic {type} to {_playerStatisticData.statisticData[type.ToString()]}");
                    VallaLio.GameService.statsService.SetStatistic(type.ToString(),_playerStatisticData.statisticData[type.ToString()]);
                    break;
                //叠加数值
                case GameStatisticType.SumSalary:
                case GameStatisticType.SumRent:
                case GameStatisticType.SumVisa:
                    // Running-total rule: values 100 then 50 store 150, and a negative value
                    // lowers the total. The save is written on every call.
                    if (_playerStatisticData.statisticData.ContainsKey(type.ToString()))
                    {
                        _playerStatisticData.statisticData[type.ToString()] += value;
                    }
                    else
                    {
                        _playerStatisticData.statisticData[type.ToString()] = value;
                    }
                    Log.Debug(
                        $"GameStatisticManager: SetStatistic {type} to {_playerStatisticData.statisticData[type.ToString()]}");
                    VallaLio.GameService.statsService.SetStatistic(type.ToString(),_playerStatisticData.statisticData[type.ToString()]);
                    GameSaveManager.Instance.SavePlayerData();
                    break;
                //最高分
                case GameStatisticType.MaxProduct:
                case GameStatisticType.MaxTech:
                case GameStatisticType.MaxMarket:
                case GameStatisticType.MaxStaff:
                case GameStatisticType.MaxCapital:
                case GameStatisticType.MaxSalary:
                case GameStatisticType.MaxHR:
                case GameStatisticType.MaxDept:
                    break;
            }
        }

        /// <summary>
        /// Maps rating levels A to D onto EndA to EndD with value 1, and any other level records
        /// nothing. Because these are single-value types, repeating a rating leaves the value at 1.
        /// </summary>
        public void SetRating(GameConfig.DemoAssessmentConfig.RatingConfig ratingConfig)
        {
            switch (ratingConfig.ratingLevel)
            {
                case RatingLevel.A:
                    SetStatistic(GameStatisticType.EndA, 1);
                    break;
                case RatingLevel.B:
                    SetStatistic(GameStatisticType.EndB, 1);
                    break;
                case RatingLevel.C:
                    SetStatistic(GameStatisticType.EndC, 1);
                    break;
                case RatingLevel.D:
                    SetStatistic(GameStatisticType.EndD, 1);
                    break;
            }
        }
    }
}
