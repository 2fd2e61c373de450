/*
 * Contract for config entries that expose an id and an enabled flag.
 */
namespace GardeRen.ConfigSo
{
    public interface BaseConfigSo
    {
        string GetID();

        bool IsEnable();
    }
}
