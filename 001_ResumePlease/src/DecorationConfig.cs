/*
 * Serializable decoration data: an id, localized name and description, the event names fired daily
 * while the decoration lasts, how many days it lasts, and an enable flag.
 */
using System;
using System.Collections.Generic;
using GardeRen.ConfigSo;
using GardeRen4unity.Localization;


[Serializable]
public class DecorationConfig : BaseConfigSo
{
    public string id;
    public LocalizationLabel name;
    public LocalizationLabel description;
    public List<string> dailyEffectEventName;
    public int dayToStay;
    public bool enable = true;
    public string GetID() => id;
    public bool IsEnable() => enable;
}
