/*
 * Dialog condition node that compares the player's BI value in the saved game data against
 * compareValue, using the operator chosen in compareType.
 */
using System;
using ResumePlease.Audio;
using ResumePlease.DormSystem;
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen4unity;
using GardeRen4unity.DialogSystem;
using GardeRen4unity.Localization;
using XNode;

namespace ResumePlease.StorySystem.DialogNodeAdvance.DormNode
{
    [Node.CreateNodeMenu("宿舍/判断/检查玩家崩溃值"),Node.NodeWidthAttribute(250)]
    public class CheckPlayerBIValue : DialogSystemBoolConditionNode
    {
        public enum ValueCompareType
        {
            Greater, // >
            GreaterOrEqual, // >=
            Less, // <
            LessOrEqual, // <=
            Equal // ==
        }
        /// <summary>
        /// Both fields are set per node in the graph editor; with the defaults the check is BI &gt;
        /// 0.
        /// </summary>
        [SerializeField] private ValueCompareType compareType = ValueCompareType.Greater;
        [SerializeField] private float compareValue = 0f;
        public override bool GetCondition()
        {
            float playerBIValue = SingletonEntity<GameSaveManager>.Instance.GameData.BI;
            switch (compareType)
            {
                case ValueCompareType.Greater:
                    return playerBIValue > compareValue;
                case ValueCompareType.GreaterOrEqual:
                    return playerBIValue >= compareValue;
                case ValueCompareType.Less:
                    return playerBIValue < compareValue;
                case ValueCompareType.LessOrEqual:
                    return playerBIValue <= compareValue;
                case ValueCompareType.Equal:
                    // Equality uses a 0.0001 tolerance instead of ==. With compareValue 3, a BI of
                    // 3.00005 matches but 3.001 does not.
                    return Math.Abs(playerBIValue - compareValue) < 0.0001f;
                default:
                    // An enum value outside the five cases yields false.
                    return false;
            }
        }
        
        private void Reset()
        {
            name = "判断玩家崩溃值";
        }
    }
}
