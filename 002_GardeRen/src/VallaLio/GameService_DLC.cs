/*
 * Base for DLC services. Subclasses supply the installed check, while the IService lifecycle
 * methods default to returning true or doing nothing.
 */
namespace VallaLio
{
    public abstract class GameService_DLC : IService
    {
        
        public virtual void Destroy()
        {
        }
 
        public virtual bool Initialize()
        {
            return true;
        }
 
        public virtual void Update(){}
 
        /// <summary>
        /// The only member a subclass must implement. The DrmFree version answers from
        /// GameService.initialized alone.
        /// </summary>
        public abstract bool IsDLCInstalled(DLCIdentifier identifier);
    }
}
