/*
 * Registers one model built with CreateTriggerModelTwoField from CharacterNameDocumentField alone.
 * The controller's two-field path compares a model's fieldType with the runtime type both selected
 * fields share.
 */
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level.Requirements;

namespace ResumePlease.Interview.InspectPoints
{
    [InspectPointRegistrar(InspectPointType.I700)]
    public class I700Registrar: InspectPointRegistrar
    {


        protected override BaseTriggerModel[] DoGenerateTriggerModel()
        {
            return new BaseTriggerModel[]
            {
                CreateTriggerModelTwoField<CharacterNameDocumentField>()
            };
        }
    }
}
