/*
 * BigDouble modifier types; the collection total is the plain sum of the modifiers' values,
 * starting from default BigDouble.
 */
namespace GardeRen.Attributes
{
    public class BigDoubleModifier : BaseModifier<BigDouble>
    {
    }

    public class BigDoubleModifierCollection : BaseModifierCollection<BigDoubleModifier, BigDouble>
    {
        public override void Update()
        {
            totalValue = default;
            foreach (var m in this.Modifiers)
            {
                totalValue += m.Value;
            }
        }
    }
}
