/*
 * SliderDocumentField subclass adding no members; it differs only by type.
 */
namespace ResumePlease.Interview.Document.Fields
{
    public class ExtroSliderDocumentField : SliderDocumentField
    {
    }
}
