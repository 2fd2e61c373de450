/*
 * Document kinds are numbered 0 through 6, and NONE sits at 1000, outside that contiguous range.
 */
namespace ResumePlease.Interview.Document
{
    public enum DocumentEnum
    {
        GradCert = 0,
        InternCret = 1,
        CV = 2,
        MentalCert = 3,
        PermanentID = 4,
        PersonalityCert = 5,
        EmployeeSheet = 6, // 员工工资表
        
        NONE = 1000,
    }
}
