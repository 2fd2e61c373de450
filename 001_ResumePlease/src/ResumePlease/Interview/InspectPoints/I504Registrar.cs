/*
 * Registers one trigger model built from Requirement10402 and ReasonResidenceDocumentField.
 * BasicInspectController.Init creates this registrar and files whatever GenerateTriggerModel
 * returns by the model's concrete kind.
 */
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level.Requirements;

namespace ResumePlease.Interview.InspectPoints
{
    [InspectPointRegistrar(InspectPointType.I504)]
    public class I504Registrar: InspectPointRegistrar
    {

        protected override BaseTriggerModel[] DoGenerateTriggerModel()
        {
            var list = new BaseTriggerModel[]
            {
                CreateTriggerModel<Requirement10402, ReasonResidenceDocumentField>()
            };
            return list;
        }
    }
}
