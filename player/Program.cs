// The host's part of starting the game: sets the data and save paths, starts the game (GameStart)
// and runs the stand-in's frame loop and text console on standard input.
// Usage: dotnet run --project player [-- --save <folder>]   (or the GAME_SAVE_DIR setting)
// It also starts the command server stand-in on this machine (port: GAME_COMMAND_SERVER_PORT, default 4268).
using System;
using System.IO;
using System.Net.Sockets;
using CommandLine.Server;
using UnityEngine;

string save = Environment.GetEnvironmentVariable("GAME_SAVE_DIR")
    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game_save");
int i = Array.IndexOf(args, "--save");
if (i >= 0 && i + 1 < args.Length) save = args[i + 1];

string data = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "001_ResumePlease", "data");
GameStart.Boot(Path.GetFullPath(data), save);
try { CommandServer.Start(GameStart.Game, CommandConsole.Port("GAME_COMMAND_SERVER_PORT")); }
catch (SocketException e) { Console.Error.WriteLine($"command server: {e.Message}"); }
EngineHost.RunConsole(Console.In, Console.Out);
