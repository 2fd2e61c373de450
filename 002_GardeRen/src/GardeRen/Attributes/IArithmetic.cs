/*
 * Contract for value types that add and subtract themselves.
 */
namespace GardeRen.Attributes
{
    public interface IArithmetic<T>
    {
        T Add(T other);

        T Subtract(T other);
    }
}
