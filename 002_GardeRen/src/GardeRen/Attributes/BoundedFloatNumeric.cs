/*
 * Float numeric whose Value is clamped into a settable range that defaults to the whole float
 * range.
 */
using UnityEngine;
using GardeRen.Attributes;

namespace GardeRen.Attributes
{
    public class BoundedFloatNumeric : FloatNumeric
    {
        public new float Value => Mathf.Clamp(base.Value, MinValue, MaxValue);
        public float MinValue { get; private set; } = float.MinValue;
        public float MaxValue { get; private set; } = float.MaxValue;

        public void SetBound(float min, float max)
        {
            // An inverted range is logged and ignored, keeping the previous bounds; min equal to
            // max is accepted.
            if (min > max)
            {
                Log.Error("Invalid Bound");
                return;
            }

            MinValue = min;
            MaxValue = max;
        }
    }
}
