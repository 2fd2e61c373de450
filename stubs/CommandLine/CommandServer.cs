// Stand-in for the studio's command server: listens on this machine and answers each line
// "<name> <arg>..." with one JSON line whose "_t" names the reply type. It runs the static
// [Command(name)] method of that name (on its own thread), with the arguments converted to the
// parameter types; "help" lists the commands; an unknown command or bad arguments get an error reply.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace CommandLine.Server
{
    public class CommandServer
    {
        private readonly TcpListener _listener;
        private readonly MethodInfo[] _commands;

        private CommandServer(Assembly assembly, int port)
        {
            _commands = assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
                .Where(m => m.GetCustomAttribute<CommandAttribute>() != null).ToArray();
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        /// <summary>Listens on the port (0: any free one) for the [Command] methods of the assembly.</summary>
        public static CommandServer Start(Assembly assembly, int port)
        {
            var server = new CommandServer(assembly, port);
            server._listener.Start();
            Task.Run(server.AcceptLoop);
            return server;
        }

        public void Stop() => _listener.Stop();

        private async Task AcceptLoop()
        {
            try
            {
                while (true)
                {
                    var client = await _listener.AcceptTcpClientAsync();
                    _ = Task.Run(() => Serve(client));
                }
            }
            catch (Exception e) when (e is SocketException or ObjectDisposedException)
            {
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream, Encoding.UTF8);
                    var writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true };
                    string line;
                    while ((line = reader.ReadLine()) != null)
                        writer.WriteLine(Reply(Run(line)));
                }
                catch (IOException)
                {
                }
            }
        }

        private BaseEvent Run(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0] == "help")
                return new CommandHelpResourceEvent { commands = _commands.Select(Usage).ToArray() };
            var method = _commands.FirstOrDefault(m => m.GetCustomAttribute<CommandAttribute>().name == words[0]);
            if (method == null) return Error($"unknown command: {words[0]}");
            var parameters = method.GetParameters();
            if (words.Length - 1 != parameters.Length) return Error("usage: " + Usage(method));
            try
            {
                var args = parameters.Select((p, i) => p.ParameterType.IsEnum
                    ? Enum.Parse(p.ParameterType, words[i + 1], true)
                    : Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                var result = method.Invoke(null, args) as CommandResource;
                return result?.resourceEvent ?? new CommandLogResourceEvent { log = "" };
            }
            catch (Exception e)
            {
                return Error($"{words[0]}: {(e as TargetInvocationException)?.InnerException?.Message ?? e.Message}");
            }
        }

        private static CommandLogResourceEvent Error(string log) => new() { error = true, log = log };

        private static string Usage(MethodInfo m) =>
            string.Join(" ", m.GetParameters().Select(p => $"<{p.Name}>").Prepend(m.GetCustomAttribute<CommandAttribute>().name));

        private static string Reply(BaseEvent reply)
        {
            var json = JObject.FromObject(reply);
            json.AddFirst(new JProperty("_t", reply.GetType().Name));
            return json.ToString(Newtonsoft.Json.Formatting.None);
        }
    }
}
