using UnityEngine;

namespace ResumePlease.DormSystem.Config
{
    /// <summary>
    /// 皮肤商品类型
    /// </summary>
    public enum CommoditySkinType
    {
        Wallpaper,      // 壁纸
        ScreenWallpaper,// 电脑界面背景
    }
}
