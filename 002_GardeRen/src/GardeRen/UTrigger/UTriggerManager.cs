/*
 * Singleton that owns every live trigger entity and the record of finished trigger ids. Setup
 * stores the configs, Load optionally restores the id lists and per-entity progress, and
 * InitializeUTriggerEntities then creates an entity for each config not yet finished and feeds it
 * its saved progress. A trigger finishes either through its own conditions or through
 * CompleteUTrigger, which records its id, runs its items, publishes the completion event and
 * destroys the entity. Save writes the id lists and each live entity's progress back out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GardeRen;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.Localization;
using GardeRen.Serialization;
using GardeRen.Utils;


namespace GardeRen.UTrigger
{
    [Serializable]
    public class UTriggerContextSaveData
    {
        //已完成的解锁entity的id（已清理）
        public List<string> completeIds = new List<string>();

        //已完成但是没有执行解锁效果的解锁entity的id
        public List<string> unKnownCompleteIds = new List<string>();

        /// <summary>
        /// Keyed by trigger id; the manager's Save adds one entry per live entity.
        /// </summary>
        public Dictionary<string, UTriggerEntitySaveData> SaveDataList = new Dictionary<string, UTriggerEntitySaveData>();

    }

    [Serializable]
    public class UTriggerEntitySaveData
    {
        public string Id;

        public List<UTriggerConditionSaveData> Conditions = new List<UTriggerConditionSaveData>();
    }

    [Serializable]
    public class UTriggerConditionSaveData
    {
        /// <summary>
        /// Runtime type of the condition component that wrote the record; UTriggerEntity.Load
        /// matches it against its component types.
        /// </summary>
        public Type Type;

        /// <summary>
        /// Free-form storage for subclass Save and Load overrides; the base component leaves it
        /// empty.
        /// </summary>
        public Dictionary<string, object> Values = new Dictionary<string, object>();


    }

    public class UTriggerManager : SingletonEntity<UTriggerManager>
    {
        private List<UTriggerEntity> _utriggerEntities = new List<UTriggerEntity>();

        public List<UTriggerEntity> utriggerEntities => _utriggerEntities;

        //已完成 已实装的Id
        [Serialize] List<string> _completeIds = new List<string>();

        //已完成 未实装的Id
        [Serialize] List<string> _unKnownCompleteIds = new List<string>();

        /// <summary>
        /// Kept from Load so InitializeUTriggerEntities can hand each new entity its saved
        /// progress.
        /// </summary>
        [Serialize] UTriggerContextSaveData _savedatstmp;

        /// <summary>
        /// Raised on both completion paths, including record-only completions.
        /// </summary>
        public event Action<UTriggerEntity> OnCompleteUTriggerCallBack;

        List<UTriggerConfig> _configObjects;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
        }

        public void Setup(List<UTriggerConfig> configObjects)
        {
            _configObjects = configObjects;
        }

        /// <summary>
        /// Adopts the save data's lists themselves, not copies, so later completions go into them;
        /// null save data leaves the current state untouched.
        /// </summary>
        public void Load(UTriggerContextSaveData saveData)
        {
            if (saveData == null)
            {
                return;
            }

            _completeIds = saveData.completeIds;
            _unKnownCompleteIds = saveData.unKnownCompleteIds;

            _savedatstmp = saveData;
        }

        /// <summary>
        /// The returned object shares the live id lists. Adding to the dictionary throws if two
        /// live entities have the same id.
        /// </summary>
        public UTriggerContextSaveData Save()
        {
            UTriggerContextSaveData contextSaveData = new UTriggerContextSaveData();
            contextSaveData.unKnownCompleteIds = _unKnownCompleteIds;
            contextSaveData.completeIds = _completeIds;
            contextSaveData.SaveDataList = new Dictionary<string, UTriggerEntitySaveData>();
            foreach (var utriggerEntity in _utriggerEntities)
            {
                var entitySaveData = utriggerEntity.Save();
                contextSaveData.SaveDataList.Add(entitySaveData.Id, entitySaveData);
            }


            return contextSaveData;
        }

        /// <summary>
        /// Requires Setup first, and Load must come before this for saved progress to be applied.
        /// </summary>
        public void InitializeUTriggerEntities()
        {
            foreach (var configObject in _configObjects)
            {
                // Find returns null when the id is not recorded, which lets the entity be created.
                var hasConfig = _completeIds.Find(item => item == configObject.GetID());
                if (string.IsNullOrEmpty(hasConfig))
                {
                    var utriggerEntity = CreateUTriggerEntity(configObject);
                    if(_savedatstmp != null && _savedatstmp.SaveDataList.TryGetValue(configObject.Id,out UTriggerEntitySaveData saveData))
                    {
                        utriggerEntity.Load(saveData);
                    }
                }
            }
        }

        /// <summary>
        /// Checks every live trigger and returns how many completed during this pass. The loop
        /// walks a copy because each completion removes its entity from the live list.
        /// </summary>
        public int CheckAllComplete()
        {
            int count = 0;
            List<UTriggerEntity> utriggerEntities1 = new List<UTriggerEntity>(utriggerEntities);
            foreach (var utrigger in utriggerEntities1)
            {
                var result = utrigger.UpdateComplete();
                if (result)
                {
                    count++;
                }
            }

            return count;
        }

        public UTriggerEntity CreateUTriggerEntity(UTriggerConfig configObject)
        {
            Log.Debug("创建UTrigger:{0}", configObject.Id);
            return CreateEntity<UTriggerEntity>(configObject.GetID(), configObject.UTriggerModel);
        }

        public void RemoveUTriggerModel(UTriggerConfig utrigger)
        {
            var utriggerEntity = utriggerEntities.Find(item => item.Id == utrigger.Id);
            RemoveEntity(utriggerEntity);
        }

        public void RemoveAllUTriggerModel()
        {
            if (utriggerEntities == null)
            {
                return;
            }

            List<UTriggerEntity> utriggerEntities1 = new List<UTriggerEntity>(utriggerEntities);

            foreach (var utrigger in utriggerEntities1)
            {
                RemoveEntity(utrigger);
            }
        }

        public bool HasEntity(string id)
        {
            var entity = utriggerEntities.Find(item => item.Id == id);
            if (entity == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null for an already finished id; otherwise creates the entity as a child of the
        /// manager, sets it up, which builds its condition components, and registers it.
        /// </summary>
        private T CreateEntity<T>(string id, UTriggerModel model) where T : UTriggerEntity
        {
            if (_completeIds.Contains(id))
            {
                return null;
            }

            var entity = Entity.CreateWithParent<T>(this);
            entity.Setup(id, model);
            utriggerEntities.Add(entity);
            return entity;
        }

        public UTriggerEntity GetEntity(UTriggerConfig config)
        {
            return GetEntity(config.GetID());
        }

        public UTriggerEntity GetEntity(string id)
        {
            return utriggerEntities.Find(item => item.Id == id);
        }

        /// <summary>
        /// Unregisters before destroying so lookups no longer find it; null is ignored, which
        /// covers lookups that found nothing.
        /// </summary>
        private void RemoveEntity(UTriggerEntity entity)
        {
            if (entity == null)
            {
                return;
            }
            utriggerEntities.Remove(entity);
            Entity.Destroy(entity);
        }

        /// <summary>
        /// Ignores a null config and ids with no live entity. With onlyRecord the id is stored as
        /// finished and the entity removed, but its items are not run and no event is published.
        /// </summary>
        public void CompleteUTrigger(UTriggerConfig config, bool onlyRecord = false)
        {
            if (config == null)
            {
                return;
            }

            var entity = GetEntity(config.Id);
            if (entity == null)
            {
                return;
            }

            if (onlyRecord)
            {
                if (!_completeIds.Contains(config.Id))
                {
                    _completeIds.Add(config.Id);

                    _unKnownCompleteIds.Add(config.Id);
                    RemoveEntity(entity);

                }


                // Raised even when the id was already recorded.
                OnCompleteUTriggerCallBack?.Invoke(entity);
                return;
            }
            CompleteUTrigger(entity);
        }

        /// <summary>
        /// Entities not in the live list are ignored, so a trigger completes only once. Order
        /// matters: the entity is flagged, its items run, its id is recorded, then the event and
        /// callback see it before it is removed and destroyed.
        /// </summary>
        public void CompleteUTrigger(UTriggerEntity utriggerEntity)
        {
            if (utriggerEntities.Contains(utriggerEntity))
            {
                Log.Debug("[Utrigger] Id : {0} 完成", utriggerEntity.Id);
                utriggerEntity.Complete = true;
                utriggerEntity.ItemList.ForEach(item =>
                {
                    item.OnComplete();
                });

                _completeIds.Add(utriggerEntity.Id);
                _unKnownCompleteIds.Add(utriggerEntity.Id);

                Publish(new Evnet_UTriggerComplete(utriggerEntity));
                OnCompleteUTriggerCallBack?.Invoke(utriggerEntity);
                RemoveEntity(utriggerEntity);
            }
        }

        /// <summary>
        /// Null or empty ids count as not completed.
        /// </summary>
        public bool WasCompleted(string id)
        {
            if(string.IsNullOrEmpty(id))
            {
                return false;
            }
            return _completeIds.Contains(id);
        }

        /// <summary>
        /// A null config counts as not completed.
        /// </summary>
        public bool WasCompleted(UTriggerConfig config)
        {
            return WasCompleted(config?.GetID());
        }
    }

}
