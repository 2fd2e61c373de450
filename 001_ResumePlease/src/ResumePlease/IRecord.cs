/*
 * Contract for a record holding a config ID string and a day number.
 */
namespace ResumePlease
{
    public interface IRecord
    {
        string configID {get; set; }
        
        int recordDay {get; set; }
    }
}
