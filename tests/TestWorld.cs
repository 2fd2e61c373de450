using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts the engine stand-in the way player/Program.cs does, on a fresh save folder.</summary>
    public static class TestWorld
    {
        public static string RepoData => Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "001_ResumePlease", "data"));

        public static string Start(string dataPath = null, string save = null)
        {
            save ??= Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            var game = typeof(GardeRen4unity.EntityUpdater).Assembly;
            EngineHost.Start(game, dataPath ?? RepoData, save);
            EngineHost.SceneStarted(game);
            return save;
        }
    }
}
