// Stand-in for UnityEngine.Screen, Resolution, QualitySettings, Cursor, the legacy Input class, KeyCode
// and SystemInfo: plain values that keep what they were set to. The screen is 1920x1080 until
// SetResolution; the legacy Input reports no key and no mouse button.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        /// <summary>The display's own resolution, which SetResolution does not change.</summary>
        public static Resolution currentResolution { get; set; } = new Resolution { width = 1920, height = 1080 };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public enum CursorLockMode { Confined = 2 }

    public enum CursorMode { ForceSoftware = 1 }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }

        /// <summary>No cursor is drawn.</summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    /// <summary>Legacy input manager: nothing is pressed.</summary>
    public static class Input
    {
        private static readonly HashSet<int> s_held = new();
        private static readonly HashSet<int> s_up = new();
        private static int s_frame = -1;

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button) => s_held.Contains(button);
        public static bool GetMouseButtonUp(int button) { Sync(); return s_up.Contains(button); }
        public static bool GetKeyUp(KeyCode key) => false;

        // The this-frame sets hold only for the frame in which they were set.
        private static void Sync()
        {
            if (s_frame == Time.frameCount) return;
            s_frame = Time.frameCount;
            s_up.Clear();
        }
    }

    public static class SystemInfo
    {
        public static bool SupportsTextureFormat(TextureFormat format) => true;
    }
}
