/*
 * Registers under the QA_WorkContent inspect point. It yields one QA trigger model for the work
 * content item, built by the base class's CreateQATriggerModel.
 */
using ResumePlease.Interview.QA;

namespace ResumePlease.Interview.InspectPoints
{
    [InspectPointRegistrar(InspectPointType.QA_WorkContent)]
    public class QAWorkContentRegistrar : InspectPointRegistrar
    {
        protected override BaseTriggerModel[] DoGenerateTriggerModel()
        {
            return new BaseTriggerModel[]
            {
                CreateQATriggerModel(InterviewQAItemEnum.WorkContent)
            };
        }
    }
}
