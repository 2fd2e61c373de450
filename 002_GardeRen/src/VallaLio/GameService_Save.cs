namespace VallaLio
{
    /// <summary>
    /// Save back end; the game saves through GameSaveHelper, so only the lifecycle is here.
    /// </summary>
    public abstract class GameService_Save : IService
    {
        public virtual bool Initialize()
        {
            return true;
        }

        public virtual void Destroy()
        {
        }

        public virtual void Update()
        {
        }
    }
}
