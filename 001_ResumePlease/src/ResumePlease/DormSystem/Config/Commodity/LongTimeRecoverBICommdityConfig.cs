/*
 * Commodity config variant carrying a single integer value.
 */
namespace ResumePlease.DormSystem.Config.Commodity
{
    [System.Serializable]
    public class LongTimeRecoverBICommdityConfig: BaseCommodityConfig
    {
        public int value;
    }
}
