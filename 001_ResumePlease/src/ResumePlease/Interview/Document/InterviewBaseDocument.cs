/*
 * Base class for interview documents held as children of a CharacterEntity. Subclasses create
 * their fields in Awake through CreateField, keyed by an enum, and supply DoGenerateUI. GenerateUI
 * then builds the UI, binds each field to its matching field behaviour, and drops any field the UI
 * has no slot for. GetDocumentPrefab picks a special per-character prefab first, then an adult or
 * base config chosen by the applicant's category.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ResumePlease.Interview;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Bhv;
using ResumePlease.Interview.Document.Faults;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Document.Fields.Bhv;
using ResumePlease.Interview.Helpers;
using ResumePlease.UI.Interview;
using UnityEngine;
using GardeRen;
using GardeRen.Core;
using GardeRen.Utils.Extensions;
using Object = UnityEngine.Object;

namespace ResumePlease.Interview.Document
{
    public abstract class InterviewBaseDocument : Entity
    {
        /// <summary>
        /// 管理对象类型
        /// </summary>
        protected Dictionary<Enum, IDocumentField> fieldDict = new Dictionary<Enum, IDocumentField>();

        public List<BaseDocumentFaultComponent> faultComponents = new List<BaseDocumentFaultComponent>();
        
        public DocumentEnum type;
        /// <summary>
        /// Either flag makes GenerateUI return null before anything is built, and documentBhv is
        /// left as it was.
        /// </summary>
        public bool without = false;
        
        //不显示（被隐藏）
        public bool notShow = false;
        /// <summary>
        /// Starts false, so IsRight is true unless a subclass sets it.
        /// </summary>
        protected bool _field = false;
        public bool IsRight => !_field;
        public CharacterEntity CharacterEntity => Parent as CharacterEntity;

        public IDocumentBhv documentBhv;
        public Type enumType;
        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            // Reads the Document attribute of the concrete class; a subclass without that
            // attribute throws NullReferenceException here.
            type = GetType().GetCustomAttribute<DocumentAttribute>().type;
        }

        protected InterviewUIPanel GetInterviewUIPanel()
        {
            return GardeRen.Core.Singletons.SingletonEntity<GameUIManager>.Instance.GetPanel(UIPanelEnum.Interview) as InterviewUIPanel;
        }

        /// <summary>
        /// 创建界面
        /// </summary>
        /// <returns></returns>
        public IDocumentBhv GenerateUI()
        {
            if (without)
            {
                return null;
            }
            
            if (notShow)
            {
                return null;
            }
            documentBhv = DoGenerateUI();

            // Removals are collected first because a Dictionary cannot be changed while it is
            // being enumerated.
            var removeList = new List<Enum>();
            foreach (var kv in fieldDict)
            {
                if (documentBhv.TryFindFieldBhv(kv.Key, out var fieldBhv))
                {
                    // A slot that exists but holds null keeps the field registered but unbound.
                    if (fieldBhv != null)
                    {
                        kv.Value.BindBhv(fieldBhv);
                    }
                }
                else
                {
                    Log.Warning("在ui上没有找到可绑定的字段{0},这个字段会被移除", kv.Key);
                    removeList.Add(kv.Key);
                }
            }

            foreach (var rm in removeList)
            {
                RemoveField(rm);
            }
            return documentBhv;
        }

        protected abstract IDocumentBhv DoGenerateUI();

        public void DestoryUI()
        {
            // Destroys the behaviour's GameObject only when documentBhv is a MonoBehaviour;
            // documentBhv itself is not cleared.
            if (documentBhv != null)
            {
                if (documentBhv as MonoBehaviour)
                {
                    Object.Destroy(((MonoBehaviour)documentBhv).gameObject);
                }
            }
        }

        public void InsertFaultComponent(BaseDocumentFaultComponent faultComponent)
        {
            faultComponents.Add(faultComponent);
        }
        
        /// <summary>
        /// 获取文件的预制体
        /// </summary>
        /// <returns></returns>
        protected virtual GameObject GetDocumentPrefab()
        {
            //特殊
            var specialPrefab = GetSpecialPrefab();
            // When a special character config lists this document type, its prefab takes priority
            // over every category config.
            if (specialPrefab != null || specialPrefab)
            {
                return specialPrefab;
            }
            // Applicants who are not interns use the adult config for this type. They fall back to
            // the base config when no adult config exists or its prefab is unset.
            if (CharacterEntity.Config.applicantCategory != InterviewCharacterConfig.ApplicantCategory.Intern)
            {
                var adultConfig =
                    GameManager.Setting.adultDocumentBaseConfig.Find(item => type == item.document);
                if (adultConfig == null || !adultConfig.prefab)
                {
                    // If the base config also lacks this type, Find returns null and reading
                    // .prefab throws.
                    return GameManager.Setting.documentBaseConfig.Find(item => type == item.document).prefab;
                }
                return adultConfig.prefab;
            }

            // Intern applicants reach this point; the base config is used when the category value
            // is 0, and anything else throws.
            if (CharacterEntity.Config.applicantCategory == 0)
            {
                return GameManager.Setting.documentBaseConfig.Find(item =>
                    type == item.document).prefab;
            }

            throw new Exception("没有处理的角色类别");
        }

        protected GameObject GetSpecialPrefab()
        {
            DocumentPrefabConfig specialConfig = null;
            // Only special characters have a document list to search; all others get null.
            if (CharacterEntity.Config.special)
            {
                specialConfig = CharacterEntity.Config.specialConfig.documents.Find(
                    item => item.document == type
                );
            }

            if (specialConfig == null)
            {
                return null;
            }

            return specialConfig.prefab;
        }

        public void SetEnumType(Type enumType)
        {
            this.enumType = enumType;
        }

        protected T CreateField<T>(Enum type, Action<FaultDocumentFieldConfig> handleFaultAction = null)
            where T : class, IDocumentField, new()
        {
            // The field is wired to this document before it is registered, so its CharacterEntity
            // resolves; Dictionary.Add throws if the key is already present.
            var field = new T();
            field.SetFieldEnum(type);
            field.Document = this;
            field.HandleFaultAction = handleFaultAction;

            fieldDict.Add(type, field);
            return field;
        }

        public IDocumentField GetField(Enum type)
        {
            // Throws KeyNotFoundException for a missing key, including any field that GenerateUI
            // removed.
            return fieldDict[type];
        }

        //获取针对不同类型
        public T GetField<T>(Enum type)where T:class, IDocumentField,new() 
        {
            return fieldDict[type] as T;
        }

        /// <summary>
        /// A missing key gives false and a null value instead of throwing.
        /// </summary>
        public bool TryGetField(Enum type, out IDocumentField value)
        {
            value = fieldDict.TryGetValue(type,out var item)?item:null;
            return value != null;
        }
        
        /// <summary>
        /// The generic version also returns false when the stored field is not a T.
        /// </summary>
        public bool TryGetField<T>(Enum type,out T value)where T:class, IDocumentField,new() 
        {
            value = (fieldDict.TryGetValue(type,out var item))? item as T : null;
            return value != null;
        }

        protected bool RemoveField(Enum type)
        {
            return fieldDict.Remove(type);
        }
    }
}
