/*
 * Four grades, A through D, backed by implicit values 0 through 3.
 */
namespace ResumePlease.Interview.Character
{
    /// <summary>
    /// 员工表现等级
    /// </summary>
    public enum EmployeeSheetPerformanceLevel
    {
        A,
        B,
        C,
        D,
    }
}
