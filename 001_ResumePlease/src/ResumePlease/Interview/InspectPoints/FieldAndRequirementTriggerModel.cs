/*
 * Pairs a document field type with a level requirement. The description reads as the field name
 * plus the requirement type, and the requirement decides whether a document must be checked for
 * being shown.
 */
using System;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Level.Requirements;

namespace ResumePlease.Interview.InspectPoints
{
    /// <summary>
    /// 字段+需求
    /// </summary>
    public class FieldAndRequirementTriggerModel : BaseTriggerModel
    {
        public Type fieldType;
        public BaseRequirement requirement;

        public override string Trigger => $"{fieldType?.Name}+{requirement?.type}";

        public override bool TryGetNeedCheckNotshowDocuement(out DocumentEnum doc)
        {
            return TryGetNeedCheckNotshowDocuement(requirement, out doc);
        }
    }
}
