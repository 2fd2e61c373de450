/*
 * Registers one trigger model built from Requirement10002 and SchoolNameDocumentField. It is the
 * only entry this registrar returns for BasicInspectController.Init to file by kind.
 */
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level.Requirements;

namespace ResumePlease.Interview.InspectPoints
{
    [InspectPointRegistrar(InspectPointType.SchoolSucks)]
    public class SchoolSucksRegistrar: InspectPointRegistrar
    {

        protected override BaseTriggerModel[] DoGenerateTriggerModel()
        {
            var list = new BaseTriggerModel[]
            {
                CreateTriggerModel<Requirement10002,SchoolNameDocumentField>(),
            };
            return list;
        }
    }
}
