/*
 * Mail configuration assets. A MailConfig holds localized sender, title and content, an optional
 * image, a trigger setup, generation and pending days, an out-of-time event, and options. Each
 * option extends DefaultMailEventConfig, so it carries the same list of click events as the
 * timeout event. Option events are stored with SerializeReference, so each entry can hold any
 * subclass of BaseMailOptionEventConfig.
 */
using System;
using System.Collections.Generic;
using ResumePlease.DormSystem;
using ResumePlease.DormSystem.Config.MailEvent;
using UnityEngine;
using GardeRen.ConfigSo;
using GardeRen.Core.Singletons;
using GardeRen4unity;
using GardeRen4unity.Configs;
using GardeRen4unity.Localization;


[Serializable]
public class MailOptionEventConfig
{
    [SerializeReference]
    public BaseMailOptionEventConfig optionOnClickEvent;
}
public class DefaultMailEventConfig
{
    public List<MailOptionEventConfig> optionOnClickEvent;
}

[Serializable]
public class MailOption : DefaultMailEventConfig
{
    //选项冷却的UTrigger（提示冷却信息）
    public bool hasPrecondition;
    public UTriggerSo optionUTrigger;
    public LocalizationLabel1 optionTextDisabled;
    //选项按钮上的文本
    public LocalizationLabel1 label;
    //点击选项之后的回复信息
    public LocalizationLabel1 replyLabel;
}

[Serializable]
[CreateAssetMenu(fileName = "MailSo", menuName = "ResumePlease/MailConfig")]
public class MailSo : GameScriptableObject
{
    public MailConfig config;

    public override BaseConfigSo Config => config;

    public override Type ConfigType => config.GetType();

    public override void OnCreated(string name)
    {
        config.id = name;
    }

    public override string GetFileName(string id)
    {
        // A null id yields an empty file name instead of null.
        return id ?? "";
    }
}

[Serializable]
public class MailConfig : BaseConfigSo
{
    public string id;

    public LocalizationLabel1 senderName;
    public LocalizationLabel1 title;
    public LocalizationLabel1 content;
    //和新闻图片样式一致就行了
    //邮件会放一个图片，如果使用就为true
    public bool hasImage;
    public Sprite image;

    public bool specialMailInvite;

    //使用utrigger订阅
    public bool useUTrigger;
    public string mailEventId;
    public UTriggerSo mailUTrigger;

    public int generateDay;
    public int pendingDay;
    //过期触发对话
    [SerializeReference] public DefaultMailEventConfig outOfTimeEvent = new();
    //选项
    public bool hasOptions;
    public List<MailOption> options;

    public MailHeadType mailHeadType;

    public bool enable = true;
    public string GetID() => id;
    public bool IsEnable() => enable;
    /// <summary>
    /// Days left before the mail expires: with generateDay 3, pendingDay 2 and dormDay 4 the result
    /// is 1; it turns zero and then negative as dorm days pass.
    /// </summary>
    public int GetValidDay()
    {
        return generateDay + pendingDay - SingletonEntity<DormContext>.Instance.dormDay;
    }
}
