/*
 * Keeps the passed CharacterEntity reference unchecked, so a null argument is stored as is.
 */
namespace ResumePlease.Interview
{
    public class Event_InterviewCharacterCompleteHelloConversion
    {
        public CharacterEntity character;

        public Event_InterviewCharacterCompleteHelloConversion(CharacterEntity character)
        {
            this.character = character;
        }
    }
}
