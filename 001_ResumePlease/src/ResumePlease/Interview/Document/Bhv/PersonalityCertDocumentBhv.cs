
/*
 * Document behaviour keyed by PersonalityCertFieldEnum, adding no members of its own.
 */
namespace ResumePlease.Interview.Document.Bhv
{
    public class PersonalityCertDocumentBhv : BaseDocumentBhv<PersonalityCertFieldEnum>
    {
    }
}
