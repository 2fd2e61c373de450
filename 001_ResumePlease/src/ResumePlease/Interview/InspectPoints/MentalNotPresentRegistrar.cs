/*
 * Registers three trigger models: Requirement10301 alone, Requirement10303 alone, and
 * Requirement10303 paired with SchoolNameDocumentField. BasicInspectController.Init files each one
 * by its concrete kind.
 */
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level.Requirements;

namespace ResumePlease.Interview.InspectPoints
{
    [InspectPointRegistrar(InspectPointType.MentalNotPresent)]
    public class MentalNotPresentRegistrar: InspectPointRegistrar
    {
        protected override BaseTriggerModel[] DoGenerateTriggerModel()
        {
            var list = new BaseTriggerModel[]
            {
                CreateTriggerModel<Requirement10301>(),
                                
                CreateTriggerModel<Requirement10303>(),
                CreateTriggerModel<Requirement10303,SchoolNameDocumentField>(),
            };
            return list;
        }
    }
}
