/*
 * An abstract statistics back end. Subclasses set named integer stats, handle the lifecycle,
 * request global stats and read them back as long values.
 */
namespace VallaLio
{
    /// <summary>
    /// Statistics back end.
    /// </summary>
    public abstract class GameService_Stats : IService
    {
        public abstract void SetStatistic(string statName, int value);

        public abstract bool Initialize();

        public abstract void Destroy();

        public abstract void Update();

        public abstract void RequestGlobalStats();

        public abstract void GetGlobalStat(string statName, out long value);
    }
}
