/*
 * Registers a custom trigger model whose predicates are defined here. Check tests the player's
 * field selection during TakeInspect, where custom models are tried first. CheckCharacter tests
 * the character's GradCertDocument for GetWarningLabelId.
 */
using System.Linq;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level.Requirements;

namespace ResumePlease.Interview.InspectPoints
{
    [InspectPointRegistrar(InspectPointType.I902)]
    public class I902Registrar: InspectPointRegistrar
    {

        protected override BaseTriggerModel[] DoGenerateTriggerModel()
        {
            var customFieldTriggerModel = new CustomFieldTriggerModel(Check, CheckCharacter);
            var list = new BaseTriggerModel[]
            {
                customFieldTriggerModel
            };
            return list;
        }

        private bool CheckCharacter(CharacterEntity entity)
        {
            // The null-conditional gives null when the character has no GradCertDocument, and that
            // counts as false.
            var isMistake = entity.GetDocument<Document.GradCertDocument>()?.departmentName.IsFault;
            if (isMistake != null && isMistake.Value == true)
                return true;
            return false;
        }

        /// <summary>
        /// True only when the selection holds both a SchoolStampDepartmentsDocumentField and a
        /// SchoolDepartmentDocumentField and the department field is faulty. The stamp field's own
        /// fault state is not read.
        /// </summary>
        private bool Check(IDocumentField[] arg1, BaseRequirement requirement)
        {
            var items = arg1.ToList();
            var field1 = items.Find((item) => item is SchoolStampDepartmentsDocumentField);
            var field2 = items.Find((item) => item is SchoolDepartmentDocumentField);
            return field1 != null && field2 != null && field2.IsFault;
        }
    }
}
