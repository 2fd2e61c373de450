/*
 * Pairs a QA item enum value with its localized label for a level.
 */
using System;
using ResumePlease.Interview.QA;
using GardeRen4unity.Localization;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class LevelQAItemConfig
    {
        public InterviewQAItemEnum qAItemEnum;
        public LocalizationLabel1 label;
    }
}
