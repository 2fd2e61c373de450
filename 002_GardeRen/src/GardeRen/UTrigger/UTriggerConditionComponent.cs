/*
 * Runtime component on a UTriggerEntity that evaluates one condition: the entity hands it the
 * condition data, it marks itself complete and asks the entity to recheck, and it saves a record
 * tagged with its own runtime type.
 */
using GardeRen.Core;

namespace GardeRen.UTrigger
{
    public abstract class UTriggerConditionComponent : Component
    {
        public string EntityID = "";

        public UTriggerEntity Entity
        {
            get { return GetEntity<UTriggerEntity>(); }
        }

        public bool ConditionComplete { get; private set; }

        public UTriggerCondition Condition { get; private set; }

        public virtual bool CheckComplete()
        {
            return ConditionComplete;
        }

        public abstract void Setup(UTriggerCondition condition);

        public virtual void SetupCondition(UTriggerCondition condition)
        {
            Condition = condition;
        }

        /// <summary>
        /// The entity is notified right away, so if every other condition already reports complete,
        /// the trigger completes within this call.
        /// </summary>
        public virtual void Complete()
        {
            ConditionComplete = true;
            Entity.UpdateComplete();
        }

        /// <summary>
        /// The stored type is what UTriggerEntity.Load uses to route the record back to the
        /// matching component.
        /// </summary>
        public virtual UTriggerConditionSaveData Save()
        {
            UTriggerConditionSaveData saveData = new UTriggerConditionSaveData {Type = GetType()};
            return saveData;
        }

        public virtual void Load(UTriggerConditionSaveData saveData)
        {
        }
    }
}
