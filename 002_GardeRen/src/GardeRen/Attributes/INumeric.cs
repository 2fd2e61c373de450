/*
 * Minimal numeric contract: get or set the base, and recompute.
 */
namespace GardeRen.Attributes
{
    public interface INumeric<Arithmetic>
    {
        Arithmetic SetBase(Arithmetic value);
        Arithmetic GetBase();
        void Update();
    }
}
