/*
 * Callback delegate taking one bool named isSuccessful and returning nothing.
 */
namespace ResumePlease.Interview.Department
{
    public delegate void onReferral(bool isSuccessful);
}
