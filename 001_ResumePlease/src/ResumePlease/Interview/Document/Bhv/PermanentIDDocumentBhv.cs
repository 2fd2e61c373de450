
/*
 * Document behaviour keyed by PermanentIDFieldEnum that also references its document.
 */
namespace ResumePlease.Interview.Document.Bhv
{
    public class PermanentIDDocumentBhv : BaseDocumentBhv<PermanentIDFieldEnum>
    {
        public PermanentIDDocument document;
    }
}
