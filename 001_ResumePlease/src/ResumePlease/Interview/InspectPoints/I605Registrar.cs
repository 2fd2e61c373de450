/*
 * Registers one trigger model built from Requirement10601 alone, with no field type, for
 * BasicInspectController.Init to file by kind.
 */
using ResumePlease.Interview.Level.Requirements;

namespace ResumePlease.Interview.InspectPoints
{
    [InspectPointRegistrar(InspectPointType.I605)]
    public class I605Registrar: InspectPointRegistrar
    {

        protected override BaseTriggerModel[] DoGenerateTriggerModel()
        {
            var list = new BaseTriggerModel[]
            {
                CreateTriggerModel<Requirement10601>()
            };
            return list;
        }
    }
}
