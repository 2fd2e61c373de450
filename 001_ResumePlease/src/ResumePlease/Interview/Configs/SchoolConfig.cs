/*
 * Defines a school: icon, id, display index and localized name, a day-based enable option, the
 * graduation certificate prefab, and hello plus accept and reject conversations. It also holds
 * fake icons, an enable flag, and a department list that starts empty. GetID returns id, and
 * IsEnable returns only the enable field, so enableByDay and enableDay play no part in it.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Level;
using ResumePlease.Interview.QA;
using UnityEngine;
using GardeRen.ConfigSo;
using GardeRen4unity.Localization;
using GardeRen4unity.Configs;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class SchoolConfig : BaseConfigSo
    {
        private const string Group = "School";


        public Sprite icon;
        
        public string id;
        
        public bool enableByDay;
        public int enableDay;

        public int index;

        public LocalizationLabel name;
        
        
        #region Schools
        public GradCertDocumentBhv schoolPrefab;
        #endregion

        #region Conversation

        // 面试官对话
        public List<ConversationLabelConfig> helloConversation;
        
        public AcceptConversationConfig accepts;
        public RejectConversationConfig rejects;
        #endregion


        public string GetID()
        {
            return id;
        }

        public List<Sprite> fakeIcons = new List<Sprite>();
        
        public bool enable = true;
        
        public List<DepartmentConfig> departmentConfigs = new List<DepartmentConfig>();
        public bool IsEnable()
        {
            return enable;
        }
    }
}
