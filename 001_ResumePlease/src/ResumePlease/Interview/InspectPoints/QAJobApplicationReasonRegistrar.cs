/*
 * Registers under the QA_JobApplicationReason inspect point. It yields one QA trigger model for
 * the job application reason item, built by the base class's CreateQATriggerModel.
 */
using ResumePlease.Interview.QA;

namespace ResumePlease.Interview.InspectPoints
{
    [InspectPointRegistrar(InspectPointType.QA_JobApplicationReason)]
    public class QAJobApplicationReasonRegistrar : InspectPointRegistrar
    {
        protected override BaseTriggerModel[] DoGenerateTriggerModel()
        {
            return new BaseTriggerModel[]
            {
                CreateQATriggerModel(InterviewQAItemEnum.JobApplicationReason)
            };
        }
    }
}
