/*
 * Shows a dorm wallpaper on an Image, drawn from the player's owned wallpaper skin commodities.
 * GetSkinSprite is shared with ScreenWallpaperSwitcher. It walks the owned list from its end and
 * returns the sprite of the first entry whose commodity id matches, or the default when none does.
 * OnEnable refreshes only when the dorm context exists and is initialized.
 */
using System;
using System.Collections.Generic;
using ResumePlease.DormSystem;
using ResumePlease.DormSystem.Config;
using ResumePlease.DormSystem.Config.So;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

/// <summary>
/// 宿舍墙纸：显示最后买到的、在wallpapers里配置了图的壁纸皮肤商品，没有时用defaultWallpaper
/// </summary>
public class WallpaperSwitcher : MonoBehaviour
{
    [Serializable]
    public class WallpaperEntry
    {
        public CommoditySo commodity;
        public Sprite sprite;
    }

    public Image target;
    public Sprite defaultWallpaper;
    public List<WallpaperEntry> wallpapers = new List<WallpaperEntry>();

    private void OnEnable()
    {
        if (SingletonEntity<DormContext>.HasInstance() && SingletonEntity<DormContext>.Instance.init)
        {
            RefreshWallpapers();
        }
    }

    public void RefreshWallpapers()
    {
        target.sprite = GetSkinSprite(CommoditySkinType.Wallpaper, wallpapers, defaultWallpaper);
    }

    public static Sprite GetSkinSprite(CommoditySkinType skinType, List<WallpaperEntry> entries, Sprite defaultSprite)
    {
        var owned = SingletonEntity<DormCommodityContext>.Instance.GetSkinStorageCommdities(skinType);
        // Backwards loop: with owned items A, B and C and entries only for A and C, C's sprite is
        // returned.
        for (int i = owned.Count - 1; i >= 0; i--)
        {
            // Entries without a commodity asset are skipped instead of throwing. Several entries
            // with one id resolve to the first in list order.
            var entry = entries.Find(item => item.commodity != null && item.commodity.config.id == owned[i].id);
            if (entry != null)
            {
                return entry.sprite;
            }
        }

        return defaultSprite;
    }
}
