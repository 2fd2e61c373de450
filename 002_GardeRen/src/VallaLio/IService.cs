/*
 * Service contract: Initialize returning a bool, Destroy, and Update.
 */
namespace VallaLio;

public interface IService
{
    bool Initialize();
    void Destroy();
    void Update();
}
