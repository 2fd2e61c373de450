namespace GardeRen.UTrigger
{
    /// <summary>
    /// 解锁条件
    /// </summary>
    public interface IUnlockCondition
    {
    }
}
