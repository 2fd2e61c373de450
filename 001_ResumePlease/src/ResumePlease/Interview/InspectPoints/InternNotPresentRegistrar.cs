/*
 * Registers six trigger models: Requirement10101, Requirement10102 and Requirement10106 each
 * appear once alone and once paired with CompanyNameDocumentField. Init keeps every non-null
 * entry, so all six are filed by kind.
 */
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level.Requirements;

namespace ResumePlease.Interview.InspectPoints
{
    [InspectPointRegistrar(InspectPointType.InternNotPresent)]
    public class InternNotPresentRegistrar: InspectPointRegistrar
    {

        protected override BaseTriggerModel[] DoGenerateTriggerModel()
        {
            // Array order becomes registration order within each controller list.
            var list = new BaseTriggerModel[]
            {
                CreateTriggerModel<Requirement10101>(),
                CreateTriggerModel<Requirement10102>(),
                CreateTriggerModel<Requirement10102,CompanyNameDocumentField>(),
                CreateTriggerModel<Requirement10101,CompanyNameDocumentField>(),
                CreateTriggerModel<Requirement10106>(),
                CreateTriggerModel<Requirement10106,CompanyNameDocumentField>(),
            };
            return list;
        }
    }
}
