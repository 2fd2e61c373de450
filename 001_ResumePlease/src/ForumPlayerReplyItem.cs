/*
 * Serializable player reply option with localized text, a flag choosing a trigger, an event name
 * and a trigger asset.
 */
using GardeRen4unity.Configs;
using GardeRen4unity.Localization;
using UnityEngine;

[System.Serializable]
    public class ForumPlayerReplyItem
    {
        public LocalizationLabel content;
        public bool useUtrigger;
        public string triggerEvent;
        public UTriggerSo trigger;
    }
