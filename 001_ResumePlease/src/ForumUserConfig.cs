/*
 * Forum user data, an id with localized user name and header sprite, wrapped in ForumUserSo. The
 * wrapper overrides neither OnCreated nor GetFileName, so those come from GameScriptableObject.
 */
using System;
using UnityEngine;
using GardeRen.ConfigSo;
using GardeRen4unity;
using GardeRen4unity.Localization;


[Serializable]
[CreateAssetMenu(fileName = "ForumUserSo", menuName = "ResumePlease/ForumUserConfig")]
public class ForumUserSo : GameScriptableObject
{
    public ForumUserConfig config;

    public override BaseConfigSo Config => config;

    public override Type ConfigType => config.GetType();
}

[Serializable]
public class ForumUserConfig : BaseConfigSo
{
    public string id;
    public LocalizationLabel1 userName;
    public Sprite headerSprite;
    public bool enable = true;
    public string GetID() => id;
    public bool IsEnable() => enable;
}
