/*
 * A serializable value type that wraps one double and gives it arithmetic, comparison, equality
 * and a float conversion. Every operator works directly on the wrapped doubles, so the usual
 * double rules apply. Dividing by zero gives infinity or NaN and throws nothing, and
 * default(BigDouble) holds 0.
 */
using System;

namespace GardeRen.Attributes
{
    /// <summary>
    /// 大数值，以double保存
    /// </summary>
    [Serializable]
    public struct BigDouble : IEquatable<BigDouble>
    {
        private readonly double _value;

        public BigDouble(double value)
        {
            _value = value;
        }

        public static BigDouble operator +(BigDouble a, BigDouble b) => new BigDouble(a._value + b._value);
        public static BigDouble operator -(BigDouble a, BigDouble b) => new BigDouble(a._value - b._value);
        public static BigDouble operator *(BigDouble a, BigDouble b) => new BigDouble(a._value * b._value);
        public static BigDouble operator /(BigDouble a, BigDouble b) => new BigDouble(a._value / b._value);
        public static bool operator ==(BigDouble a, BigDouble b) => a._value == b._value;
        public static bool operator !=(BigDouble a, BigDouble b) => a._value != b._value;
        /// <summary>
        /// The cast can lose precision, and a value outside float's range becomes infinity.
        /// </summary>
        public static explicit operator float(BigDouble value) => (float)value._value;

        /// <summary>
        /// When the two values are equal, Max and Min both return a, the first argument.
        /// </summary>
        public static BigDouble Max(BigDouble a, BigDouble b) => a._value >= b._value ? a : b;
        public static BigDouble Min(BigDouble a, BigDouble b) => a._value <= b._value ? a : b;

        public bool Equals(BigDouble other) => _value == other._value;
        public override bool Equals(object obj) => obj is BigDouble other && Equals(other);
        public override int GetHashCode() => _value.GetHashCode();
        public override string ToString() => _value.ToString();
    }
}
