/*
 * Keeps a list of modifiers and a cached total that subclasses recompute in Update; every add,
 * remove or clear recomputes the total and returns it.
 */
using System.Collections.Generic;

namespace GardeRen.Attributes
{
    public abstract class BaseModifierCollection<Modifier, Arithmetic> where Modifier : BaseModifier<Arithmetic>
    {
        protected List<Modifier> Modifiers { get; } = new List<Modifier>();

        protected Arithmetic totalValue;

        public Arithmetic TotalValue
        {
            get { return totalValue; }
        }

        public Arithmetic AddModifier(Modifier modifier)
        {
            Modifiers.Add(modifier);
            Update();
            return totalValue;
        }

        public Arithmetic RemoveModifier(Modifier modifier)
        {
            // List.Remove drops only the first matching entry; removing a modifier that is not
            // listed leaves the total unchanged.
            Modifiers.Remove(modifier);
            Update();
            return totalValue;
        }

        public Arithmetic RemoveAllModifier()
        {
            Modifiers.Clear();
            Update();
            return TotalValue;
        }

        public abstract void Update();
    }
}
