/*
 * Float numeric whose final value is the expanded form of (base + flat) × (1 + percent).
 */
namespace GardeRen.Attributes
{
    public class FloatNumeric : Numeric<FloatModifierCollection, FloatModifier, float>
    {
        public FloatNumeric() { }

        public FloatNumeric(int baseValue)
        {
            SetBase(baseValue);
        }

        protected override void DoUpdate()
        {
            float baseValue = _baseValue;
            // Example: base 10, flat 5 and percent 0.2 give 10 + 2 + 5 + 1 = 18.
            float final = baseValue + baseValue * _finalPctAdd + _finalAdd + _finalAdd * _finalPctAdd;
            _value = final;
        }
    }
}
