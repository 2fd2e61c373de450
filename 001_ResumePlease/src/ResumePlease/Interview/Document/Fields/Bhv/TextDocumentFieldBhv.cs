/*
 * Field view exposing the TextMeshPro label that text-based document fields write into.
 */
using TMPro;

namespace ResumePlease.Interview.Document.Fields.Bhv
{
    public class TextDocumentFieldBhv : BaseDocumentFieldBhv
    {
        public TextMeshProUGUI text;
    }
}
