/*
 * Field view exposing the Image that ImageDocumentField writes its sprite into.
 */
using UnityEngine.UI;

namespace ResumePlease.Interview.Document.Fields.Bhv
{
    public class ImageDocumentFieldBhv : BaseDocumentFieldBhv
    {
        public Image image;
    }
}
