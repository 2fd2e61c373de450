namespace VallaLio
{
    /// <summary>
    /// Save back end of a standalone build: files on the local disk.
    /// </summary>
    public class StandaloneService_Save : GameService_Save
    {
    }
}
