/*
 * Registers one trigger model built from Requirement10603 and BirthDateDocumentField, returned as
 * a one-element array for BasicInspectController.Init to file by its concrete kind.
 */
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level.Requirements;

namespace ResumePlease.Interview.InspectPoints
{
    /// <summary>
    /// 员单出生日期
    /// </summary>
    [InspectPointRegistrar(InspectPointType.I606)]
    public class I606Registrar: InspectPointRegistrar
    {
        protected override BaseTriggerModel[] DoGenerateTriggerModel()
        {
            var list = new BaseTriggerModel[]
            {
                CreateTriggerModel<Requirement10603,BirthDateDocumentField>()
            };
            return list;
        }
    }
}
