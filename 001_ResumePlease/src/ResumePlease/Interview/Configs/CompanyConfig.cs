/*
 * Defines the serializable data for a company and its departments; each department carries a
 * localized name and lists of conversations for correct and faulty work content. GetID returns the
 * id that CompanyAndDepartmentSelector compares its stored company ID against, and departments is
 * the list it searches by department id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GardeRen.ConfigSo;
using GardeRen4unity.Localization;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class CompanyDepartmentConfig
    {
        public string id;
        public LocalizationLabel1 departmentName;
        public CompanyWorkContentConversationConfig workContentConversations = new CompanyWorkContentConversationConfig();
    }
    
    [Serializable]
    public class CompanyConfig : BaseConfigSo
    {
        public Sprite icon;
        public string id;
        public LocalizationLabel1 description;
        public int index;
        public LocalizationLabel name;

        public string GetID()
        {
            return id;
        }

        public List<Sprite> fakeIcons = new List<Sprite>();

        public bool enable = true;

        public List<CompanyDepartmentConfig> departments = new List<CompanyDepartmentConfig>();

        public bool IsEnable()
        {
            return enable;
        }

    }
}
