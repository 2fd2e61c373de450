/*
 * Eight commands with implicit values 0 through 7, starting at NextCharacter.
 */
namespace ResumePlease.Interview
{
    public enum InterviewCommand
    {
        NextCharacter,
        ReadyInspect,
        StartConversation,
        Hire,
        Trash,
        LetsGo,
        Update,
        Exit,
    }
}
