/*
 * Stats service that discards every statistic write and treats global-stats requests as no-ops.
 * Initialize returns true, and every global stat reads as zero whatever its name.
 */
namespace VallaLio
{
    public class DrmFreeService_Stats : GameService_Stats
    {
        public override void SetStatistic(string statName, int value){}
 
        public override void Destroy(){}
 
        public override bool Initialize()
        {
            return true;
        }
 
        public override void Update(){}
 
        public override void RequestGlobalStats(){}
 
        public override void GetGlobalStat(string statName, out long value)
        {
            value = 0;
        }
    }
}
