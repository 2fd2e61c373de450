/*
 * Holds a save's title and subtitle as plain public text fields.
 */
namespace VallaLio
{
    public class GameSaveInfo
    {
        public string title;
        public string subTitle;
    }
}
