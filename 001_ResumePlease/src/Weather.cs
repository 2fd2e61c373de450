/// <summary>
/// Five weather kinds with explicit values, where Clear is 0 and is the default.
/// </summary>
public enum Weather
{
    Clear = 0,
    Storm = 1,
    Wind = 2,
    Rain = 3,
    Snow = 4,
}
