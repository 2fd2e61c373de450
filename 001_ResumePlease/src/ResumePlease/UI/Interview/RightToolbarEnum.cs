/*
 * Toolbar entries numbered 0 to 4, where None is 0 and is the default.
 */
namespace ResumePlease.UI.Interview
{
    public enum RightToolbarEnum
    {
        None = 0,
        School = 1,
        Company = 2,
        Inspect = 3,
        Score = 4,
    }
}
