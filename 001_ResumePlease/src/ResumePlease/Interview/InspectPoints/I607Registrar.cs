/*
 * Registers one trigger model built from Requirement10602 and
 * EmployeeSheetDailySalaryDocumentField, returned as a one-element array for
 * BasicInspectController.Init to file by its concrete kind.
 */
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level.Requirements;

namespace ResumePlease.Interview.InspectPoints
{
    /// <summary>
    /// 工资和出生日期
    /// </summary>
    [InspectPointRegistrar(InspectPointType.I607)]
    public class I607Registrar: InspectPointRegistrar
    {
        protected override BaseTriggerModel[] DoGenerateTriggerModel()
        {
            var list = new BaseTriggerModel[]
            {
                CreateTriggerModel<Requirement10602,EmployeeSheetDailySalaryDocumentField>()
            };
            return list;
        }
    }
}
