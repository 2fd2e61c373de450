/*
 * Commodity config variant carrying an integer value and an integer limit.
 */
namespace ResumePlease.DormSystem.Config.Commodity
{
    [System.Serializable]
    public class OnceTimeRecoverBICommdityConfig: BaseCommodityConfig
    {
        public int value;
        public int limit;
    }
}
