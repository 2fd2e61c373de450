/*
 * Field view whose RectTransform height MentalLineDocumentField scales from its value.
 */
using UnityEngine.UI;

namespace ResumePlease.Interview.Document.Fields.Bhv
{
    public class MentalLineDocumentFieldBhv : BaseDocumentFieldBhv
    {
        public Image image;
    }
}
