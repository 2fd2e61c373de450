/*
 * Serializable base for one condition's data; each subclass names the component type that
 * evaluates it at runtime and a display label.
 */
using System;
using System.Collections.Generic;

namespace GardeRen.UTrigger
{
    [Serializable]
    public abstract class UTriggerCondition : IUnlockCondition
    {
        public abstract int MaxProgressCount { get; }

        public bool Complete { get; set; } = false;

        /// <summary>
        /// UTriggerEntity.AddCondition adds a component of this type to its entity, so the type
        /// must derive from UTriggerConditionComponent.
        /// </summary>
        public abstract Type ComponentType();

        public abstract string Label();

        public virtual List<float> GetValues()
        {
            return new List<float>();
        }
    }
}
