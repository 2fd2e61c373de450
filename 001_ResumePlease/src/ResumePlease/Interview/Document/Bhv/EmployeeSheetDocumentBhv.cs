
/*
 * Base document behaviour keyed by employee sheet fields, with no extra members.
 */
namespace ResumePlease.Interview.Document.Bhv
{
    public class EmployeeSheetDocumentBhv : BaseDocumentBhv<EmployeeSheetFieldEnum>
    {
    }
}
