/*
 * Declares an empty document type with no fields or behaviour.
 */
namespace ResumePlease.Interview.Document
{
    public class CustomDocument
    {
    }
}
