/*
 * Registers one model built with CreateTriggerModelTwoField from SchoolHeadImgDocumentField. The
 * controller's two-field path matches on the runtime type both selected fields share.
 */
using ResumePlease.Interview.Document.Fields;

namespace ResumePlease.Interview.InspectPoints
{
    [InspectPointRegistrar(InspectPointType.I900)]
    public class I900Registrar: InspectPointRegistrar
    {

        protected override BaseTriggerModel[] DoGenerateTriggerModel()
        {
            var list = new BaseTriggerModel[]
            {
                CreateTriggerModelTwoField<SchoolHeadImgDocumentField>()
            };
            return list;
        }
    }
}
