// The host's part of starting the game: sets the data and save paths, starts the game (GameStart)
// and runs the stand-in's frame loop and text console on standard input.
// Usage: dotnet run --project player [-- --save <folder>]   (or the GAME_SAVE_DIR setting)
using System;
using System.IO;
using UnityEngine;

string save = Environment.GetEnvironmentVariable("GAME_SAVE_DIR")
    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game_save");
int i = Array.IndexOf(args, "--save");
if (i >= 0 && i + 1 < args.Length) save = args[i + 1];

string data = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "001_ResumePlease", "data");
GameStart.Boot(Path.GetFullPath(data), save);
EngineHost.RunConsole(Console.In, Console.Out);
