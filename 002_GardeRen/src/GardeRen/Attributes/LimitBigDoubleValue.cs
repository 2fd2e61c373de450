/*
 * Tracks a current BigDouble value against a maximum. Adds and subtracts are clamped, and the
 * current value can be read as a fraction of the maximum.
 */
namespace GardeRen.Attributes
{
    public class LimitBigDoubleValue
    {
        public BigDouble Value { get; private set; }

        public BigDouble MaxValue { get; private set; }

        public void Reset()
        {
            Value = MaxValue;
        }

        public void SetValue(BigDouble value)
        {
            Value = value;
        }

        public void SetMaxValue(BigDouble value)
        {
            MaxValue = value;
        }

        public void Minus(BigDouble value)
        {
            // Floors at zero, so 3 minus 5 leaves 0.
            Value = BigDouble.Max(new BigDouble(0), Value - value);
        }

        public void Add(BigDouble value)
        {
            // Caps at MaxValue; SetValue applies no clamping at all.
            Value = BigDouble.Min(MaxValue, Value + value);
        }

        public float Percent()
        {
            return (float)(Value / MaxValue);
        }
        
        public bool IsFull()
        {
            return Value == MaxValue;
        }
    }
}
