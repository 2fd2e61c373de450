// Stand-in for the studio's command-line library (not CommandLineParser): the command attribute and
// reply types, and a client that talks to the command server over TCP, one JSON reply per line.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace CommandLine
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandAttribute : Attribute
    {
        public CommandAttribute(string name) => this.name = name;
        public string name { get; }
    }

    public class CommandResource
    {
        public bool complete;
        public BaseEvent resourceEvent;
    }

    public abstract class BaseEvent
    {
        public abstract string FormatToLog();
    }

    public class CommandLogResourceEvent : BaseEvent
    {
        public bool error;
        public string log;

        public override string FormatToLog() => error ? "[error] " + log : log;
    }

    public class CommandHelpResourceEvent : BaseEvent
    {
        public string[] commands;

        public override string FormatToLog() => string.Join("\n", commands ?? Array.Empty<string>());
    }
}

namespace CommandLine.Client
{
    /// <summary>The connect result and the replies reach the callbacks on the main thread, at the start of a frame.</summary>
    public class CommandLineClientSystem
    {
        private TcpClient _client;
        private StreamWriter _writer;
        private readonly ConcurrentQueue<string> _received = new();

        public event Action<bool> connectCallBack;
        public event Action<bool> sendCallback;
        public event Action<bool, string> receiveCallback;

        public void Connnect(string ip, int port)
        {
            _client = new TcpClient();
            var connecting = _client.ConnectAsync(ip, port);
            void Poll()
            {
                if (!connecting.IsCompleted) return;
                EngineLoop.onBeforeUpdate -= Poll;
                bool ok = connecting.IsCompletedSuccessfully;
                if (ok)
                {
                    var stream = _client.GetStream();
                    _writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true };
                    Task.Run(() => ReadLoop(new StreamReader(stream, Encoding.UTF8)));
                    EngineLoop.onBeforeUpdate += Deliver;
                }
                connectCallBack?.Invoke(ok);
            }
            EngineLoop.onBeforeUpdate += Poll;
        }

        public void Send(string command)
        {
            try
            {
                _writer.WriteLine(command);
                sendCallback?.Invoke(true);
            }
            catch (Exception)
            {
                sendCallback?.Invoke(false);
            }
        }

        private void Deliver()
        {
            while (_received.TryDequeue(out var line))
                receiveCallback?.Invoke(true, line);
        }

        private void ReadLoop(StreamReader reader)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                    _received.Enqueue(line);
            }
            catch (IOException)
            {
            }
        }
    }
}
