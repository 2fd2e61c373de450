/*
 * Sets an Image to a screen wallpaper sprite chosen from this component's own entry list. It
 * reuses WallpaperSwitcher.GetSkinSprite with the screen wallpaper skin type and falls back to
 * defaultWallpaper. OnEnable refreshes only when the dorm context exists and reports init;
 * otherwise RefreshScreenWallpapers has to be called later.
 */
using System.Collections.Generic;
using ResumePlease.DormSystem;
using ResumePlease.DormSystem.Config;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

/// <summary>
/// 宿舍电脑桌面背景：同WallpaperSwitcher，用电脑背景类皮肤商品
/// </summary>
public class ScreenWallpaperSwitcher : MonoBehaviour
{
    public Image target;
    public Sprite defaultWallpaper;
    public List<WallpaperSwitcher.WallpaperEntry> wallpapers = new List<WallpaperSwitcher.WallpaperEntry>();

    private void OnEnable()
    {
        if (SingletonEntity<DormContext>.HasInstance() && SingletonEntity<DormContext>.Instance.init)
        {
            RefreshScreenWallpapers();
        }
    }

    public void RefreshScreenWallpapers()
    {
        target.sprite = WallpaperSwitcher.GetSkinSprite(CommoditySkinType.ScreenWallpaper, wallpapers, defaultWallpaper);
    }
}
