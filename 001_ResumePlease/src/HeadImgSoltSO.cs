/*
 * Defines a head image slot asset whose config holds an id, an enable flag, a folder string, and
 * two sprite lists, one of them named illegalSprites. When the asset is created, its name becomes
 * the config id, and file names are "ImgSolt_" plus the id.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Configs;
using ResumePlease.UI.FinalInterview;
using UnityEngine;
using GardeRen.ConfigSo;
using GardeRen4unity;

[Serializable]
[CreateAssetMenu(fileName = "HeadImgSoltSo", menuName = "ResumePlease/HeadImgSolt")]
public class HeadImgSoltSo : GameScriptableObject
{
    public HeadImgSoltConfig config;

    public override BaseConfigSo Config => config;

    public override Type ConfigType => config.GetType();

    public override void OnCreated(string name)
    {
        config.id = name;
    }

    public override string GetFileName(string id)
    {
        return "ImgSolt_" + id;
    }
}

[Serializable]
public class HeadImgSoltConfig : BaseConfigSo
{
    public string id;
    public bool enable = true;
    public string GetID() => id;
    public bool IsEnable() => enable;
    public string soltFolder;
    public List<Sprite> sprites = new List<Sprite>();
    public List<Sprite> illegalSprites = new List<Sprite>();
}
