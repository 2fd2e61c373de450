/*
 * Registers one trigger model built from Requirement10501 alone, with no field type, for
 * BasicInspectController.Init to file by kind.
 */
using ResumePlease.Interview.Level.Requirements;

namespace ResumePlease.Interview.InspectPoints
{
    [InspectPointRegistrar(InspectPointType.I604)]
    public class I604Registrar: InspectPointRegistrar
    {

        protected override BaseTriggerModel[] DoGenerateTriggerModel()
        {
            var list = new BaseTriggerModel[]
            {
                CreateTriggerModel<Requirement10501>()
            };
            return list;
        }
    }
}
