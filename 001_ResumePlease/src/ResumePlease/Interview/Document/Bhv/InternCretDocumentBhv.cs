
/*
 * Document behaviour keyed by InternCretFieldEnum, holding its document and one tutorial anchor.
 */
using UnityEngine;

namespace ResumePlease.Interview.Document.Bhv
{
    public class InternCretDocumentBhv : BaseDocumentBhv<InternCretFieldEnum>
    {
        public InternCretDocument document;
        public Transform tutorial1;
    }
}
