using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using GardeRen.Core.Singletons;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts the engine stand-in, or the whole game, the way player/Program.cs does.</summary>
    public static class TestWorld
    {
        public static string RepoData => Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "001_ResumePlease", "data"));

        /// <summary>Errors and exceptions the game logged since the last Start or Boot.</summary>
        public static readonly System.Collections.Generic.List<string> Errors = new();

        static TestWorld()
        {
            Application.logMessageReceived += (message, stack, type) =>
            {
                if (type is LogType.Error or LogType.Exception or LogType.Assert) Errors.Add(message);
            };
        }

        public static string NewSaveFolder() => Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

        public static string Start(string dataPath = null, string save = null)
        {
            save ??= NewSaveFolder();
            DestroySingletons();
            Errors.Clear();
            var game = typeof(GardeRen4unity.EntityUpdater).Assembly;
            EngineHost.Start(game, dataPath ?? RepoData, save);
            EngineHost.SceneStarted(game);
            return save;
        }

        /// <summary>
        /// GameStart.Boot as the player does it, after tearing down the last run's objects and putting back the statics a boot sets (singletons,
        /// StartInitiator's flag, the platform service's flag, the attribute registry) as a new process has them.
        /// </summary>
        public static string Boot(string save = null)
        {
            save ??= NewSaveFolder();
            DestroySingletons();
            const BindingFlags statics = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static;
            typeof(ResumePlease.UI.Start.StartInitiator).GetField("_hasInitiated", statics).SetValue(null, false);
            typeof(VallaLio.GameService).GetProperty("initialized", statics).SetValue(null, false);
            ((System.Collections.IDictionary)GameStart.Game.GetType("GardeRen.AttributeType.AttributeTypeRegistry").GetField("cache", statics).GetValue(null)).Clear();
            Errors.Clear();
            GameStart.Boot(RepoData, save);
            return save;
        }

        /// <summary>Ends the world an earlier test left, then its singletons (a dialog in play, its views' callbacks).</summary>
        private static void DestroySingletons()
        {
            EngineLoop.Reset();
            foreach (var type in GameStart.Game.GetTypes().Where(t => !t.IsAbstract && !t.ContainsGenericParameters && typeof(GardeRen.Core.Entity).IsAssignableFrom(t)))
            {
                var singleton = typeof(SingletonEntity<>).MakeGenericType(type);
                if (singleton.IsAssignableFrom(type)) singleton.GetMethod("DestroyInstance").Invoke(null, null);
            }
        }

        /// <summary>New Game (Normal unless told, Skip tutorial): the opening scene.</summary>
        public static string NewGame(string mode = "Normal") => $"wait 1\nclick NewGame\nclick SkipTutorial\nclick {mode}\nwait 3\n";

        /// <summary>Through the opening's texts to the first interview day, clocked in.</summary>
        public static readonly string OpeningToInterview =
            string.Concat(Enumerable.Repeat("key Dialog/Next\nwait 0.3\n", 10)) + "wait 3\nhold SecondaryPanel/Left/End 1\nwait 1\n";

        /// <summary>A save folder whose one save slot is a new game on the evening of the given day (Normal, Skip tutorial on).</summary>
        public static string SaveAt(int day, Action<ResumePlease.GameData> edit = null)
        {
            string save = Boot();
            Play("wait 1\n");
            var data = ResumePlease.GameSaveManager.Instance.NewGameData();
            data.currentDay = day;
            (data.gameMode, data.skipTutorial) = (ResumePlease.GameModeEnum.Normal, true);
            edit?.Invoke(data);
            ResumePlease.GameSaveManager.Instance.SaveNewSolt();
            return save;
        }

        /// <summary>Continue of the saved evening, A02's line, then the bed's Sleep: the next day's interview.</summary>
        public const string Sleep = "wait 1\nclick Continue\nwait 2\nclick Dialog\nclick Bed\nclick Option1\nwait 5\n";

        /// <summary>Calls the next applicant, spreads the documents on the desk and drops the CV in the hire or trash box.</summary>
        public static string Applicant(string box) =>
            $"click Next\nwait 5\ndrag SmallTable/Folder Desk\ndrag CV(Clone) {box}/InOutGroup/InBox\nclick {box}/BoxOut\nwait 5\n";

        /// <summary>Feeds a script to the player's console and returns what it printed.</summary>
        public static string Play(string script)
        {
            var output = new StringWriter();
            EngineHost.RunConsole(new StringReader(script), output);
            return output.ToString();
        }

        /// <summary>Runs the built player program itself with the script on its standard input.</summary>
        public static (int exitCode, string output) RunPlayer(string script, string save)
        {
            var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "player.dll")}\" --save \"{save}\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using var process = Process.Start(start);
            process.StandardInput.Write(script);
            process.StandardInput.Close();
            process.BeginErrorReadLine();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit(60000);
            return (process.ExitCode, output);
        }
    }
}
