/*
 * A trigger model wrapping one requirement. Trigger is the requirement's type as text, or empty
 * when requirement is null. The not-shown document check goes to the base overload with this
 * requirement.
 */
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Level.Requirements;

namespace ResumePlease.Interview.InspectPoints
{
    /// <summary>
    /// 只有需求
    /// </summary>
    public class RequirementTriggerModel : BaseTriggerModel
    {
        public BaseRequirement requirement;

        public override string Trigger => $"{requirement?.type}";

        public override bool TryGetNeedCheckNotshowDocuement(out DocumentEnum doc)
        {
            return TryGetNeedCheckNotshowDocuement(requirement, out doc);
        }
    }
}
