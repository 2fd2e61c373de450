/*
 * Holds one CharacterEntity in a public field that any holder can overwrite after construction.
 */
namespace ResumePlease.Interview
{
    public class Event_InterviewCharacterIn
    {
        public CharacterEntity character;

        public Event_InterviewCharacterIn(CharacterEntity character)
        {
            this.character = character;
        }
    }
}
