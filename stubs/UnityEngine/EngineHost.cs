// Stand-in for the engine's start-up and its player window: sets the paths, calls the game's
// [RuntimeInitializeOnLoadMethod] methods as Unity does, and runs a text console on a reader that
// steps the frame loop:  wait <seconds>  |  quit  (end of input quits too).
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Resets the world and starts the engine for the given game assembly, up to the first scene.</summary>
        public static void Start(Assembly game, string dataPath, string persistentDataPath)
        {
            EngineLoop.Reset();
            AssetReader.ClearCache();
            Application.dataPath = dataPath;
            Application.persistentDataPath = persistentDataPath;
            Application.ResetQuit();
            Directory.CreateDirectory(persistentDataPath);
            RuntimeInitializeOnLoadMethodAttribute.RunAll(game, true);
        }

        /// <summary>Calls the AfterSceneLoad initializers, once the first scene's objects exist.</summary>
        public static void SceneStarted(Assembly game) => RuntimeInitializeOnLoadMethodAttribute.RunAll(game, false);

        /// <summary>Reads commands until quit, end of input or Application.Quit.</summary>
        public static void RunConsole(TextReader input, TextWriter output)
        {
            EngineLoop.Step();
            string line;
            while (!Application.isQuitting && (line = input.ReadLine()) != null)
            {
                var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0) continue;
                string arg = parts.Length > 1 ? parts[1].Trim() : "";
                switch (parts[0])
                {
                    case "wait":
                        EngineLoop.RunSeconds(arg.Length == 0 ? EngineLoop.FrameTime : float.Parse(arg, CultureInfo.InvariantCulture));
                        break;
                    case "quit":
                        Application.Quit();
                        break;
                    default:
                        output.WriteLine($"unknown command: {parts[0]}");
                        break;
                }
                output.Flush();
            }
            if (!Application.isQuitting) Application.Quit();
        }
    }
}
