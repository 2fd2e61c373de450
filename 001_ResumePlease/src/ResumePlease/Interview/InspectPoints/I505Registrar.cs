/*
 * Registers a custom trigger model whose two predicates are defined here. Check tests the player's
 * field selection, and BasicInspectController tries it before any other model kind. CheckCharacter
 * tests a character's documents for GetWarningLabelId.
 */
using System.Linq;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level.Requirements;

namespace ResumePlease.Interview.InspectPoints
{
    /// <summary>
    /// 改日期去防伪1
    /// </summary>
    [InspectPointRegistrar(InspectPointType.I505)]
    public class I505Registrar: InspectPointRegistrar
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

        /// <summary>
        /// Returns false when the character has no PersonalityCertDocument.
        /// </summary>
        private bool CheckCharacter(CharacterEntity entity)
        {
            var document = entity.GetDocument<Document.PersonalityCertDocument>();
            return document is not null && document.expirationDate.IsFault;
        }

        /// <summary>
        /// True only when the selection contains a PersonalityExpiryDateDocumentField and a
        /// CurrentDateDocumentField, and that expiry field is faulty. Other fields and the
        /// requirement are ignored.
        /// </summary>
        private bool Check(IDocumentField[] arg1, BaseRequirement requirement)
        {
            var items = arg1.ToList();
            // Find takes the first field of each type, so a second expiry field in the selection
            // is never checked.
            var field1 = items.Find((item) => item is PersonalityExpiryDateDocumentField);
            var field2 = items.Find((item) => item is CurrentDateDocumentField);
            return field1 != null && field2 != null && field1.IsFault;
        }
    }
}
