/*
 * Declares the id attributes that tag special character config and entity classes, the shared
 * special config base, and the generic entity base. On Awake, the entity base checks that its
 * character config is marked special and that the special config has type T. It then exposes that
 * config through a typed Config field.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Configs;
using UnityEngine;
using GardeRen;
using GardeRen.AttributeType;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.Localization;

namespace ResumePlease.Interview.Character
{

    public class SpeicalCharacterConfigAttribute : BaseAttribute
    {
        public string id;
        public override string Id()
        {
            return id;
        }
        public SpeicalCharacterConfigAttribute(string id)
        {
            this.id = id;
        }
    }
    public class SpeicalCharacterAttribute : BaseAttribute
    {
        public string id;
        public override string Id()
        {
            return id;
        }
        public SpeicalCharacterAttribute(string id)
        {
            this.id = id;
        }
    }

    [Serializable]
    public class BaseSpeicalCharacterConfig
    {
        public string name;
        public List<DocumentPrefabConfig> documents;
        public List<GameObject> speicalDocuments;
        public bool unlockNextButtonAfterHello = false;
    }

    public class BaseSpeicalCharacter<T> : CharacterEntity where T : BaseSpeicalCharacterConfig
    {
        /// <summary>
        /// Hides CharacterEntity.Config: in subclasses, Config is the typed special config and
        /// base.Config is the character config.
        /// </summary>
        protected new T Config;
        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            if (!base.Config.special)
            {
                // Throws for non-special characters, so these entities must be built only from
                // special configs.
                throw new Exception("不应该创建特殊角色实体");
            }

            var config = base.Config.specialConfig as T;
            if (config == null)
            {
                throw new Exception("特殊角色配置错误");
            }
            this.Config = config;
        }

    }
}
