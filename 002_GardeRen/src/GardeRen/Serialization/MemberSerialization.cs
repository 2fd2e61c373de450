/*
 * Serialization mode selector; the modifier and numeric classes use OptIn.
 */
namespace GardeRen.Serialization
{
    public enum MemberSerialization
    {
        Invalid = -1,

        OptOut = 0,

        OptIn = 1
    }
}
