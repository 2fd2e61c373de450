/*
 * Holds one CharacterEntity reference, passed to the constructor and kept in a public field.
 */
namespace ResumePlease.Interview
{
    public class Event_CharacterShowDocumentFolder
    {
        public CharacterEntity character;

        public Event_CharacterShowDocumentFolder(CharacterEntity character)
        {
            this.character = character;
        }
    }
}
