/*
 * Holds one level's setup: its id and day, office time and the easy-mode office time and single
 * time limit, and dayStartTime 9 and dayEndTime 18 by default. It also carries a fault margin,
 * feature toggles for buttons, checks, warnings, overtime, scoring and department mail, and
 * tutorial options. Lists cover news, character generation, requirements, QA items, QA items
 * limited to inspect, and score items. Salary and experience both default to 5, and GetID and
 * IsEnable expose the id and enable flag.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.QA;
using UnityEngine;
using UnityEngine.Serialization;
using GardeRen.ConfigSo;
using GardeRen4unity.DialogSystem;
using GardeRen4unity.Localization;
using GardeRen4unity.Configs;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class LevelConfig : BaseConfigSo
    {
        public string id;
        public int day;

        public float officeTime;
        public bool stopTimeInFistOne;

        public bool firstIsTutorial;

        public bool finalInterview;
        public bool gameEnd;
        
        public bool assessment;

        public int faultMargin;
        
        public bool disableSelectField;
        public bool disableThanksBtn;
        public bool disableWarning;
        public bool enableOvertime;

        public bool enableQAButton;
        public bool enableElectricButton;
        public bool enableSpyCheck;
        public bool enableScore;
        
        public bool enableDepartmentMail;

        public bool customTutorial;
        public GameObject  tutorialPrefab;

        public string GetID()
        {
            return id;
        }

        public bool enable = true;

        public bool IsEnable()
        {
            return enable;
        }
        
        
        public int dayStartTime  = 9;
        
        public int dayEndTime    = 18;
        
        public float easyModeOfficeTime = 5;
        public float easyModeSingleTimeLimit = 1;
        
        
        public LocalizationLabel reqLabel;
        
        public List<LevelNewsConfig> news;
        public List<LevelCharacterGenerateConfig> characters;
        
        
        public List<LevelRequirementConfig> requirements;
        
        public List<LevelQAItemConfig> qaConfigs;
        
        // 只要起始界面，不要选中界面
        public List<InterviewQAItemEnum> qaItemsOnlyTakeInspect;
        
        public List<LevelScoreItemConfig> scoreItemConfigs;
        
        public int salary = 5;
        public int exp = 5;
    }
}
