/*
 * Base for achievement services. Subclasses must implement unlocking. Initialize returns true, and
 * Destroy, Update and ClearAchievement do nothing unless overridden.
 */
namespace VallaLio
{
    public abstract class GameService_Achievement : IService
	{
		public abstract bool UnlockAchievement(AchievementBase achievement);

        /// <summary>
        /// GameService.Initialize ignores this return value, so returning false does not stop
        /// setup.
        /// </summary>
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

        public virtual void ClearAchievement(AchievementBase achievement)
        {
        }
	}
}
