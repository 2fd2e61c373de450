/*
 * Registers one model built with CreateTriggerModelTwoField from SchoolNameDocumentField. The
 * controller's two-field path matches on the runtime type both selected fields share.
 */
using ResumePlease.Interview.Document.Fields;

namespace ResumePlease.Interview.InspectPoints
{
    [InspectPointRegistrar(InspectPointType.I901)]
    public class I901Registrar: InspectPointRegistrar
    {

        protected override BaseTriggerModel[] DoGenerateTriggerModel()
        {
            var list = new BaseTriggerModel[]
            {
                CreateTriggerModelTwoField<SchoolNameDocumentField>()
            };
            return list;
        }
    }
}
