/*
 * Float modifier types; the collection total is the sum of the modifiers' values, or 0 when the
 * list is empty.
 */
namespace GardeRen.Attributes
{
    public class FloatModifier : BaseModifier<float>
    {
    }

    public class FloatModifierCollection : BaseModifierCollection<FloatModifier, float>
    {
        public override void Update()
        {
            totalValue = 0;
            foreach (var m in this.Modifiers)
            {
                totalValue += m.Value;
            }
        }
    }
}
