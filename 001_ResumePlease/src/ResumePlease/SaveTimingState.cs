/*
 * Two states, OffDuty 0 and OnDuty 1, so the default value is OffDuty.
 */
namespace ResumePlease
{
    public enum SaveTimingState
    {
        OffDuty,
        OnDuty
    }
}
