/*
 * A dialog-graph condition node that returns true or false by comparing the saved game's current
 * day with a configured day, using one of five comparisons. Reset gives the node its display name.
 */
using ResumePlease;
using UnityEngine;
using GardeRen.Core.Singletons;
using XNode;
namespace GardeRen4unity.DialogSystem
{
    /// <summary>
    /// Sets the node's menu path and its width in the xNode editor.
    /// </summary>
    [Node.CreateNodeMenuAttribute("Core/判断/判断当前日期")]
    [Node.NodeWidthAttribute(300)]
    public class CheckCurrentDayConditionNode : DialogSystemBoolConditionNode
    {
        public int day;
        public CheckType checkType;

        public enum CheckType
        {
            Greater,
            GreaterOrEqual,
            Equal,
            LessOrEqual,
            Less
        }

        public override bool GetCondition()
        {
            // The day comes from save data. For example, with day 3 and GreaterOrEqual the result
            // is true once the saved day is 3 or higher.
            var currectDay = SingletonEntity<GameSaveManager>.Instance.GameData.currentDay;
            switch (checkType)
            {
                case CheckType.Greater: return currectDay > day;
                case CheckType.GreaterOrEqual: return currectDay >= day;
                case CheckType.Equal: return currectDay == day;
                case CheckType.LessOrEqual: return currectDay <= day;
                case CheckType.Less: return currectDay < day;
            }

            // Reached only when checkType holds a value outside the five enum members, such as one
            // cast from an int.
            return false;
        }

        /// <summary>
        /// Unity calls Reset in the editor when the object is created or reset, so new nodes get
        /// this label.
        /// </summary>
        private void Reset()
        {
            name = "判断当前日期";
        }
    }
}
