/*
 * A trigger model for two fields of one type. Trigger reads the type's Name plus "x2", e.g.
 * "Stringx2".
 */
using System;

namespace ResumePlease.Interview.InspectPoints
{
    /// <summary>
    /// 两个同类型字段
    /// </summary>
    public class TwoFieldTriggerModel : BaseTriggerModel
    {
        public Type fieldType;

        public override string Trigger => $"{fieldType?.Name}x2";
    }
}
