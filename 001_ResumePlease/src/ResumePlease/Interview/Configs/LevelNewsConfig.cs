/*
 * One news entry for a level: localized text, an image, an index and a trigger asset.
 */
using System;
using UnityEngine;
using GardeRen4unity.Configs;
using GardeRen4unity.Localization;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class LevelNewsConfig
    {
        public LocalizationLabel label;
        public Sprite image;
        public int index;

        public UTriggerSo utrigger;
    }
}
