/*
 * Serializable department entry: an id that defaults to None, plus a localized name.
 */
using System;
using GardeRen4unity.Localization;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class DepartmentConfig
    {
        public string id = "None";
        public LocalizationLabel name;
    }
}
