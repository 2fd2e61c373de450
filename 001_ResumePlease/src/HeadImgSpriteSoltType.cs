/// <summary>
/// 头像精灵插槽类型
/// </summary>
public enum HeadImgSpriteSoltType
{
    None,
    Satchel,
    Deco,
    Uniform,
    Mouse
}
