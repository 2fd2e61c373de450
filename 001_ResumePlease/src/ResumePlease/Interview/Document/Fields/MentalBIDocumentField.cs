/*
 * MentalLineDocumentField subclass with no added members; distinct only by type.
 */
using ResumePlease.Interview.Document.Fields.Bhv;

namespace ResumePlease.Interview.Document.Fields
{
    public class MentalBIDocumentField : MentalLineDocumentField
    {
    }
}
