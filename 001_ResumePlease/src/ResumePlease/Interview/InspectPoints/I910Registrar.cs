/*
 * Registers one model built with CreateTriggerModelTwoField from CompanyHeadImgDocumentField. The
 * controller's two-field path matches on the runtime type both selected fields share.
 */
using ResumePlease.Interview.Document.Fields;

namespace ResumePlease.Interview.InspectPoints
{
    [InspectPointRegistrar(InspectPointType.I910)]
    public class I910Registrar: InspectPointRegistrar
    {
        protected override BaseTriggerModel[] DoGenerateTriggerModel()
        {
            var list = new BaseTriggerModel[]
            {
                CreateTriggerModelTwoField<CompanyHeadImgDocumentField>()
            };
            return list;
        }
    }
}
