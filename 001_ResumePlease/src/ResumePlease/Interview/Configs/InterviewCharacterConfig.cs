/*
 * Defines how characters are set up for generation in a level and what each interview character
 * holds. LevelCharacterGenerateConfig has a generation type, a weighted character list, a fixed
 * index with a single character, and a trigger asset. Each generation entry names a character
 * asset and a fault setup made of a fault type, a template, a requirement index and a QA item.
 * InterviewCharacterConfig holds the character's id, applicant category, special and temporary
 * flags, a polymorphic special config, its conversations, and generation data.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Document;
using GardeRen.ConfigSo;
using GardeRen4unity.Configs;
using UnityEngine;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class LevelCharacterGenerateConfig
    {
        public enum GenerateEnum
        {
            /// <summary>
            /// The enum values are explicit at 10 and 30, so serialized data stores those numbers
            /// rather than member positions.
            /// </summary>
            Default = 10,
            FixedIndex = 30,
        }
        
        [Serializable]
        public class CharacterGenerateConfig
        {
            public InterviewCharacterSo character;

            [Serializable]
            public class CharacterGenerateFaultConfig
            {
                public Level.GenerateCharacterFaultType faultType;

                public FaultTemplateSo template;

                public int requirementIndex;

                public QA.InterviewQAItemEnum qaItemEnum;
            }

            public CharacterGenerateFaultConfig faultConfig;
        }

        [Serializable]
        public class CharacterWithWeightConfig
        {
            public CharacterGenerateConfig character;
            public int weight = 1;

            private string LabelName()
            {
                // Builds a label from the weight and the character asset's name; when the asset is
                // unset, ?. passes null and string.Format prints an empty name.
                return string.Format("权重:{0} 角色:{1}", weight, character.character?.name);
            }
        }

        public GenerateEnum type = GenerateEnum.Default;
        
        public List<CharacterWithWeightConfig> characters;

        public int index;

        public CharacterGenerateConfig character;

        public UTriggerSo utrigger;

        private bool ShowCharacter()
        {
            // Of the two generation types, this is true only for FixedIndex.
            return type == GenerateEnum.FixedIndex;
        }
    }
    [Serializable]
    public class InterviewCharacterConfig : BaseConfigSo
    {
        public enum ApplicantCategory
        {         
            Intern,      //实习生
            Adult,            //成人
            CAN,              //加拿大公民
        }
        
        
        
        public string id;
        
        public bool special;

        public InterviewCharacterConfig.ApplicantCategory applicantCategory;

        #region Temporary
        // 是候补吗
        
        public bool temporary;


        #endregion
        #region Special

        /// <summary>
        /// SerializeReference lets Unity store a subclass instance of BaseSpeicalCharacterConfig
        /// and keep its concrete type; when no instance is assigned, the field stays null.
        /// </summary>
        [SerializeField]
        [SerializeReference]
        public BaseSpeicalCharacterConfig specialConfig;
        #endregion
        #region Conversation
        public InterviewCharacterConversationsConfig conversationsConfig;

        public CharacterGenerateConfig generate;
        
        #endregion

        public string GetID()
        {
            return id;
        }

        public bool enable = true;

        public bool IsEnable()
        {
            return enable;
        }
    }
}
