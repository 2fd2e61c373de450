/*
 * Registers under the QA_Teamwork inspect point. It yields one QA trigger model for the teamwork
 * item, built by the base class's CreateQATriggerModel.
 */
using ResumePlease.Interview.QA;

namespace ResumePlease.Interview.InspectPoints
{
    [InspectPointRegistrar(InspectPointType.QA_Teamwork)]
    public class QATeamworkRegistrar : InspectPointRegistrar
    {
        protected override BaseTriggerModel[] DoGenerateTriggerModel()
        {
            return new BaseTriggerModel[]
            {
                CreateQATriggerModel(InterviewQAItemEnum.Teamwork)
            };
        }
    }
}
