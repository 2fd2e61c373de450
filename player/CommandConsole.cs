// The console's "command <text>": the text goes through the game's CommandLineClient to the command
// server on this machine (port: the GAME_COMMAND_PORT setting, default 4268) and the reply is printed.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using GardeRen.Utils.CommandLine;
using UnityEngine;

public static class CommandConsole
{
    /// <summary>The port a setting names, or the command server's default, 4268.</summary>
    public static int Port(string setting) => int.TryParse(Environment.GetEnvironmentVariable(setting), out int port) ? port : 4268;

    private static CommandLineClient _bound;

    /// <summary>Sends the text through the game's CommandLineClient (connecting first) and prints the reply.</summary>
    public static void Send(string text, TextWriter output)
    {
        var client = CommandLineClient.CreateInstance();
        if (_bound != client)
        {
            int port = Port("GAME_COMMAND_PORT");
            bool? connected = null;
            client.connectCallBack = ok => connected = ok;
            client.StartBind("localhost", port);
            Until(() => connected != null);
            if (connected != true)
            {
                output.WriteLine($"command: cannot connect to the command server at localhost:{port}");
                return;
            }
            _bound = client;
        }
        string reply = null;
        client.receiveCallback = log => reply = log;
        client.brokenCallback = why => { reply = why; _bound = null; };
        client.StartSend(text);
        Until(() => reply != null);
        output.WriteLine(reply ?? "command: no reply");
    }

    /// <summary>Steps frames until the condition holds, for at most 5 seconds.</summary>
    private static void Until(Func<bool> done)
    {
        var clock = Stopwatch.StartNew();
        while (!done() && clock.Elapsed.TotalSeconds < 5)
        {
            Thread.Sleep(1);
            EngineLoop.Step();
        }
    }
}
