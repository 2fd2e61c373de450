namespace ResumePlease.DormSystem.Config.Commodity
{
    /// <summary>
    /// 商品类型
    /// </summary>
    public enum CommodityType
    {
        NONE,
        /// <summary>
        /// 像素
        /// </summary>
        Default,
        /// <summary>
        /// 皮肤
        /// </summary>
        Skin
    }
}
