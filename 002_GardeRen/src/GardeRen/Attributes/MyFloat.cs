/*
 * Float wrapper for IArithmetic; Add and Subtract return new instances, and ToString prints the
 * wrapped float.
 */
namespace GardeRen.Attributes;

public struct MyFloat : IArithmetic<MyFloat>
{
    private float value;

    public MyFloat(float value) => this.value = value;

    public MyFloat Add(MyFloat other) => new MyFloat(this.value + other.value);
    public MyFloat Subtract(MyFloat other) => new MyFloat(this.value - other.value);

    public override string ToString()
    {
        return value.ToString();
    }
}
