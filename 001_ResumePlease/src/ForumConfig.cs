using System;
using System.Collections.Generic;
using UnityEngine;
using GardeRen4unity.Localization;
using GardeRen.ConfigSo;
using GardeRen4unity;
using GardeRen4unity.Configs;


/// <summary>
/// Pairs a ForumItemSo asset with its ForumItemConfig. A post config holds an id, a trigger asset,
/// a localized title and content, groups of comments, whether the player can reply, the player's
/// reply options, and an enable flag. When the asset is created, its name becomes the config id.
/// </summary>
[Serializable]
[CreateAssetMenu(fileName = "ForumItemSo", menuName = "ResumePlease/ForumItemConfig")]
public class ForumItemSo : GameScriptableObject
{
    public ForumItemConfig config;

    public override BaseConfigSo Config => config;

    public override Type ConfigType => config.GetType();

    public override void OnCreated(string name)
    {
        config.id = name;
    }

    public override string GetFileName(string id)
    {
        return "Decoration_" + id;
    }
}

[Serializable]
public class ForumItemConfig : BaseConfigSo
{
    public string id;
    public UTriggerSo trigger;
    public LocalizationLabel title;
    public LocalizationLabel content;
    public List<ForumCommentGroup> comments;
    public bool canReply;
    public List<ForumPlayerReplyItem> playerReplies;
    public bool enable = true;
    public string GetID() => id;
    public bool IsEnable() => enable;
}
