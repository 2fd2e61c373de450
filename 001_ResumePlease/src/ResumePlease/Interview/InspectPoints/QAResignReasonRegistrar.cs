/*
 * Registers under the QA_ResignReason inspect point. It yields one QA trigger model for the resign
 * reason item, built by the base class's CreateQATriggerModel.
 */
using ResumePlease.Interview.QA;

namespace ResumePlease.Interview.InspectPoints
{
    [InspectPointRegistrar(InspectPointType.QA_ResignReason)]
    public class QAResignReasonRegistrar : InspectPointRegistrar
    {
        protected override BaseTriggerModel[] DoGenerateTriggerModel()
        {
            return new BaseTriggerModel[]
            {
                CreateQATriggerModel(InterviewQAItemEnum.ResignReason)
            };
        }
    }
}
