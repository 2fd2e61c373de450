// Stand-in for Steamworks.NET (namespace Steamworks and its SteamManager behaviour): answers as when
// Steam is not running, so the client is never initialised.
using UnityEngine;

[DisallowMultipleComponent]
public class SteamManager : MonoBehaviour
{
    public static bool Initialized => false;
}

namespace Steamworks
{
    public static class SteamUtils
    {
        public static bool IsSteamRunningOnSteamDeck() => false;
    }
}
