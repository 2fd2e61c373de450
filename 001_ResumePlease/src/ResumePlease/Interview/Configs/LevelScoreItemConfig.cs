/*
 * Assigns a point value and a localized label to one interview score item.
 */
using System;
using ResumePlease.Interview.Level;
using GardeRen4unity.Localization;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class LevelScoreItemConfig
    {
        public InterviewScoreItemEnum scoreItemEnum;
        public int score;
        public LocalizationLabel1 label;
    }
}
