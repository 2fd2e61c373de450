/*
 * Holds one configurable integer, startValue, and has no behaviour of its own.
 */
using UnityEngine;

namespace ResumePlease.UI.Settlement
{
    /// <summary>
    /// 结算的薪资数字，从startValue开始
    /// </summary>
    public class Salary : MonoBehaviour
    {
        public int startValue;
    }
}
