/*
 * Int wrapper for IArithmetic; Add and Subtract return new instances, and ToString prints the
 * wrapped int.
 */
namespace GardeRen.Attributes;

public struct MyInt : IArithmetic<MyInt>
{
    private int value;

    public MyInt(int value) => this.value = value;

    public MyInt Add(MyInt other) => new MyInt(this.value + other.value);
    public MyInt Subtract(MyInt other) => new MyInt(this.value - other.value);

    public override string ToString()
    {
        return value.ToString();
    }
}
