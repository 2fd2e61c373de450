/*
 * Declares a panel type that adds nothing to its base panel class.
 */
namespace ResumePlease.UI
{
    public class DebugPanel : GameUIPanelBhv
    {
    }
}
