/*
 * A single modifier value; only Value is serialized, and the owning numeric is set at runtime when
 * the modifier is added.
 */
namespace GardeRen.Attributes
{
    [GardeRen.Serialization.SerializationConfig(GardeRen.Serialization.MemberSerialization.OptIn)]
    public abstract class BaseModifier<T>
    {
        [GardeRen.Serialization.Serialize]
        public T Value;

        private INumeric<T> numeric;

        public INumeric<T> Numeric => numeric;

        public void SetNumeric(INumeric<T> numeric)
        {
            this.numeric = numeric;
        }
    }
}
