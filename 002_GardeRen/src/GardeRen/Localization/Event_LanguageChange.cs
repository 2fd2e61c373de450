
/*
 * Carries the newly selected language for listeners of a language change.
 */
namespace GardeRen.Localization
{
    public class Event_LanguageChange
    {
        public Language language;

        public Event_LanguageChange(Language language)
        {
            this.language = language;
        }
    }
}
