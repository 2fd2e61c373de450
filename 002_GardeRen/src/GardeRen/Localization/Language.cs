/*
 * Supported languages with explicit numbers, so each member's stored integer stays fixed.
 */
using System;
namespace GardeRen.Localization;

[Serializable]
public enum Language
{
    English = 0,
    Chinese = 1,
    ChineseTraditional = 2,
    Japanese = 3,
    Russian = 4,
    French = 5,
    German = 6,
    Spanish = 7,
    Portuguese = 8,
    Korean = 9
}
