/*
 * Registers one trigger model built from Requirement10502 and TeamworkSliderDocumentField,
 * returned as a one-element array for BasicInspectController.Init to file by kind.
 */
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level.Requirements;

namespace ResumePlease.Interview.InspectPoints
{
    [InspectPointRegistrar(InspectPointType.I602)]
    public class I602Registrar: InspectPointRegistrar
    {

        protected override BaseTriggerModel[] DoGenerateTriggerModel()
        {
            var list = new BaseTriggerModel[]
            {
                CreateTriggerModel<Requirement10502,TeamworkSliderDocumentField>()
            };
            return list;
        }
    }
}
