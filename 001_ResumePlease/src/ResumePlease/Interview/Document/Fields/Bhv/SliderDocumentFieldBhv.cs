/*
 * Field view exposing the Slider that SliderDocumentField sets to its value.
 */
using UnityEngine.UI;

namespace ResumePlease.Interview.Document.Fields.Bhv
{
    public class SliderDocumentFieldBhv : BaseDocumentFieldBhv
    {
        public Slider slider;
    }
}
