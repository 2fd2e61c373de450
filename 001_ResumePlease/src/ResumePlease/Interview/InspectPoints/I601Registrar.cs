/*
 * Registers one trigger model built from Requirement10407 and TemporaryTitleDocumentField,
 * returned as a one-element array for BasicInspectController.Init to file by kind.
 */
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level.Requirements;

namespace ResumePlease.Interview.InspectPoints
{
    [InspectPointRegistrar(InspectPointType.I601)]
    public class I601Registrar: InspectPointRegistrar
    {

        protected override BaseTriggerModel[] DoGenerateTriggerModel()
        {
            var list = new BaseTriggerModel[]
            {
                CreateTriggerModel<Requirement10407,TemporaryTitleDocumentField>()
            };
            return list;
        }
    }
}
