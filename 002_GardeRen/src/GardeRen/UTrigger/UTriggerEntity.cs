/*
 * Runtime trigger built from a UTriggerModel. Setup adds one condition component per condition,
 * and each component's completion makes the entity recheck all of them and, once they all hold,
 * hand itself to UTriggerManager for completion. Save gathers one record per component, and Load
 * routes records back by component type, so Setup must run before Load for the components to
 * exist.
 */
using System.Collections.Generic;

using GardeRen.Core;
using GardeRen.Core.Singletons;
using GardeRen.Localization;

namespace GardeRen.UTrigger
{
    public class UTriggerEntity : Entity
    {
        public string Id { get; set; }

        public bool Complete { get; set; }

        public UTriggerModel UnlockModel { get; private set; }

        public List<UTriggerItem> ItemList { get; private set; } = new List<UTriggerItem>();

        private List<UTriggerConditionComponent> conditionComponents = new List<UTriggerConditionComponent>();

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
        }

        public void Setup(string id, UTriggerModel unlockModel)
        {
            Id = id;
            UnlockModel = unlockModel;

            foreach (var conditionAttributeSo in unlockModel.ConditionList)
            {
                AddCondition(conditionAttributeSo);
            }

            // This takes the model's item list itself rather than a copy.
            ItemList = unlockModel.ItemList;
        }

        public UTriggerEntitySaveData Save()
        {
            UTriggerEntitySaveData entitySaveData = new UTriggerEntitySaveData();
            entitySaveData.Id = Id;
            entitySaveData.Conditions = new List<UTriggerConditionSaveData>();
            foreach (var conditionComponent in conditionComponents)
            {
                var conditionSaveData = conditionComponent.Save();
                entitySaveData.Conditions.Add(conditionSaveData);
            }

            return entitySaveData;
        }

        public void Load(UTriggerEntitySaveData saveData)
        {
            if (saveData.Id != Id)
            {
                throw new System.Exception("???");
            }

            foreach (var conditionSaveData in saveData.Conditions)
            {
                // Matching is by exact runtime type and Find takes the first hit, so if two
                // conditions use the same component type only the first receives data; records
                // with no matching component are skipped.
                conditionComponents.Find(item => item.GetType() == conditionSaveData.Type)?.Load(conditionSaveData);
            }
        }

        public void AddCondition(UTriggerCondition condition)
        {
            // ComponentType() must name a UTriggerConditionComponent subtype; otherwise the
            // as-cast gives null and the next line throws.
            var conditionComponent = AddComponent(condition.ComponentType()) as UTriggerConditionComponent;
            conditionComponent.EntityID = Id;
            // SetupCondition runs first so the subclass's Setup can already read Condition.
            conditionComponent.SetupCondition(condition);
            conditionComponent.Setup(condition);
            conditionComponents.Add(conditionComponent);
        }

        public bool UpdateComplete()
        {
            // An entity with no conditions passes this check at once and completes the first time
            // it is checked.
            bool flag = true;
            foreach (var conditionComponent in conditionComponents)
            {
                flag = flag && conditionComponent.CheckComplete();
            }

            if(flag)
            {
                OnComplete();
            }

            return flag;
        }

        public void OnComplete()
        {
            SingletonEntity<UTriggerManager>.Instance.CompleteUTrigger(this);
        }
    }
}
