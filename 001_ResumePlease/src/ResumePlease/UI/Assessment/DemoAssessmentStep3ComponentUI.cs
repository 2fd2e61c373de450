/*
 * Empty component that the assessment panel shows as its third step.
 */
namespace ResumePlease.UI.Assessment
{
    public class DemoAssessmentStep3ComponentUI : GameUIComponentBhv
    {
    }
}
