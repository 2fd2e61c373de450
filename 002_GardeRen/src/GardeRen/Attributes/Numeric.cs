/*
 * Generic attribute value built from a base and two modifier collections, one for flat bonuses and
 * one for percent bonuses. Every change to the base or the modifiers runs Update. Update refreshes
 * both collection totals into cached fields, lets the subclass compute _value from them in
 * DoUpdate, and then calls the after-update callback. An absolute value, when enabled, overrides
 * what Value reports without touching the computed result.
 */
using System;

namespace GardeRen.Attributes
{
    [GardeRen.Serialization.SerializationConfig(GardeRen.Serialization.MemberSerialization.OptIn)]
    public abstract class Numeric<Collection, Modifier, Arithmetic> : INumeric<Arithmetic>
        where Collection : BaseModifierCollection<Modifier, Arithmetic>, new() where Modifier : BaseModifier<Arithmetic>
    {
        protected Arithmetic _value;
        protected Arithmetic _baseValue;
        protected Arithmetic _finalAdd;
        protected Arithmetic _finalPctAdd;
        protected bool enableAbsoluteValue;
        protected Arithmetic absoluteValue;
        /// <summary>
        /// Called with the computed _value after each Update, even while an absolute value is
        /// overriding Value.
        /// </summary>
        protected Action<Arithmetic> _afterUpdate;

        public Collection FinalAddCollection { get; } = new Collection();

        public Collection FinalPctAddCollection { get; } = new Collection();

        public virtual Arithmetic Value
        {
            get
            {
                // The override is returned as is; setting or clearing it runs neither Update nor
                // the callback.
                if (enableAbsoluteValue)
                    return absoluteValue;
                return _value;
            }
        }

        public virtual Arithmetic FinalPctAddValue
        {
            get { return _finalPctAdd; }
        }

        public virtual Arithmetic FinalAddValue
        {
            get { return _finalAdd; }
        }

        public Arithmetic SetBase(Arithmetic value)
        {
            _baseValue = value;
            Update();
            return _baseValue;
        }

        public Arithmetic GetBase()
        {
            return _baseValue;
        }

        public void Update()
        {
            UpdateModifiers();
            DoUpdate();

            _afterUpdate?.Invoke(_value);
        }

        public void EnableAbsoluteValue(Arithmetic value)
        {
            enableAbsoluteValue = true;
            absoluteValue = value;
        }

        public void DisableAbsoluteValue()
        {
            enableAbsoluteValue = false;
            absoluteValue = default(Arithmetic);
        }

        #region Modifiers

        public void AddFinalAddModifier(Modifier modifier)
        {
            // The collection returns its new total, which is cached before Update recomputes it;
            // the modifier is then linked back to this numeric.
            _finalAdd = FinalAddCollection.AddModifier(modifier);
            modifier.SetNumeric(this);
            Update();
        }

        public void AddFinalPctAddModifier(Modifier modifier)
        {
            _finalPctAdd = FinalPctAddCollection.AddModifier(modifier);
            modifier.SetNumeric(this);
            Update();
        }

        public void RemoveFinalAddModifier(Modifier modifier)
        {
            _finalAdd = FinalAddCollection.RemoveModifier(modifier);
            Update();
        }
        public void RemoveAllFinalAddModifier()
        {
            _finalAdd = FinalAddCollection.RemoveAllModifier();
            Update();
        }

        public void RemoveFinalPctAddModifier(Modifier modifier)
        {
            _finalPctAdd = FinalPctAddCollection.RemoveModifier(modifier);
            Update();
        }

        public void RemoveAllFinalPctAddModifier()
        {
            _finalPctAdd = FinalPctAddCollection.RemoveAllModifier();
            Update();
        }

        /// <summary>
        /// Each removal has already recomputed, so this final Update only runs the calculation once
        /// more.
        /// </summary>
        public virtual void ResetModifiers()
        {
            RemoveAllFinalAddModifier();
            RemoveAllFinalPctAddModifier();
            Update();
        }

        /// <summary>
        /// Recomputes the totals from the collections instead of trusting the cached fields, so a
        /// modifier whose Value changed in place is picked up on the next Update.
        /// </summary>
        public virtual void UpdateModifiers()
        {
            FinalAddCollection.Update();
            FinalPctAddCollection.Update();
            _finalAdd = FinalAddCollection.TotalValue;
            _finalPctAdd = FinalPctAddCollection.TotalValue;
        }

        #endregion

        protected abstract void DoUpdate();
    }
}
