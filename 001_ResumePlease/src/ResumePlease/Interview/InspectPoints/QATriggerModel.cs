/*
 * A trigger model carrying one QA item. Trigger reads "QA " plus the enum name, e.g. "QA
 * Teamwork".
 */
using ResumePlease.Interview.QA;

namespace ResumePlease.Interview.InspectPoints
{
    /// <summary>
    /// QA问题(回答气泡+QA需求)
    /// </summary>
    public class QATriggerModel : BaseTriggerModel
    {
        public InterviewQAItemEnum qAItemEnum;

        public override string Trigger => $"QA {qAItemEnum}";
    }
}
