/*
 * Adds no members to BaseDocumentFieldBhv; HeadImgDocumentFieldBhv derives from it.
 */
namespace ResumePlease.Interview.Document.Fields.Bhv
{
    public class CustomDocumentFieldBhv : BaseDocumentFieldBhv
    {
    }
}
