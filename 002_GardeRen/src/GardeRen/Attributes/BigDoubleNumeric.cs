/*
 * BigDouble numeric with value (base + flat) × (1 + percent), e.g. (10 + 5) × 1.2 = 18.
 */
namespace GardeRen.Attributes
{
    public class BigDoubleNumeric : Numeric<BigDoubleModifierCollection, BigDoubleModifier, BigDouble>
    {
        protected override void DoUpdate()
        {
            BigDouble final = (_baseValue + _finalAdd) * (new BigDouble(1) + _finalPctAdd);
            _value = final;
        }
    }
}
