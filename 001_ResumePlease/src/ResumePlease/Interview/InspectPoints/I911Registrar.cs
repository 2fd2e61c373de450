/*
 * Registers one model built with CreateTriggerModelTwoField from CompanyNameDocumentField. The
 * controller's two-field path matches on the runtime type both selected fields share.
 */
using ResumePlease.Interview.Document.Fields;

namespace ResumePlease.Interview.InspectPoints
{
    [InspectPointRegistrar(InspectPointType.I911)]
    public class I911Registrar: InspectPointRegistrar
    {
        protected override BaseTriggerModel[] DoGenerateTriggerModel()
        {
            var list = new BaseTriggerModel[]
            {
                CreateTriggerModelTwoField<CompanyNameDocumentField>()
            };
            return list;
        }
    }
}
