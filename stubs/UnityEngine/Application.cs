// Stand-in for UnityEngine.Application, Debug, PlayerPrefs, Resources and ScriptableObject. Paths are
// settable by the host; PlayerPrefs persist to PlayerPrefs.json under persistentDataPath; Resources
// reads data/Resources/<path>.json through the asset reader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        ChineseSimplified = 40,
        ChineseTraditional = 41
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Application
    {
        public static string dataPath { get; set; } = Path.Combine(Environment.CurrentDirectory, "data");
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-persistent");
        public static string temporaryCachePath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-cache");
        public static string version { get; set; } = "1.0.0";
        public static bool isPlaying => true;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>True once Quit was called; the host stops its loop.</summary>
        public static bool isQuitting { get; private set; }

        public static event Action quitting;
        public static event Action<string, string, LogType> logMessageReceived;

        public static void Quit() => Quit(0);

        /// <summary>
        /// The exit code is ignored here, and the process keeps running, while Unity's player
        /// closes the application.
        /// </summary>
        public static void Quit(int exitCode)
        {
            if (isQuitting) return;
            isQuitting = true;
            foreach (var mb in Object.FindObjectsOfType<MonoBehaviour>(true))
                Messages.Send(mb, "OnApplicationQuit");
            quitting?.Invoke();
        }

        /// <summary>
        /// This only logs the URL, while Unity opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log($"OpenURL: {url}");

        internal static void RaiseLog(string message, string stackTrace, LogType type) => logMessageReceived?.Invoke(message, stackTrace, type);

        internal static void ResetQuit() => isQuitting = false;
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the host may redirect them.</summary>
        public static TextWriter output { get; set; } = Console.Error;

        private static void Write(LogType type, object message, string stackTrace = "")
        {
            string text = message?.ToString() ?? "Null";
            output?.WriteLine(type == LogType.Log ? text : $"[{type}] {text}");
            Application.RaiseLog(text, stackTrace, type);
        }

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        /// <summary>
        /// The context object is ignored here, while Unity links the message to that object in the
        /// editor's console.
        /// </summary>
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception, exception?.StackTrace ?? "");
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_values;
        private static string s_loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null || s_loadedFrom != FilePath)
                {
                    s_loadedFrom = FilePath;
                    s_values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) ?? new()
                        : new();
                }
                return s_values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is long or int ? Convert.ToInt32(v) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && v is double or float ? Convert.ToSingle(v) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, (double)value);
        public static void SetString(string key, string value) => Set(key, value);

        /// <summary>
        /// Each set writes the file at once here, while Unity keeps changes in memory until Save is
        /// called or the application quits.
        /// </summary>
        private static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>
        /// If the file is missing and the type is an art type such as Sprite, this gives a blank
        /// placeholder named after the path, while Unity returns null.
        /// </summary>
        public static Object Load(string path, Type type) => AssetReader.Load("Resources/" + path, type);

        public static T[] LoadAll<T>(string path) where T : Object => AssetReader.LoadAll<T>("Resources/" + path).ToArray();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }
    }
}
