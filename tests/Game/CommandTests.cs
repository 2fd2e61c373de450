/*
 * Starts a command server on port 0 so the system picks a free one, then points the game's command
 * client at it through GAME_COMMAND_PORT. It checks that a script's command lines print the
 * server's reply or its error, and that once the server stops, the client prints a connection
 * failure without logging an error.
 */
using System;
using CommandLine.Server;
using Xunit;

namespace Tests.Game
{
    public class CommandTests
    {
        [Fact]
        public void Command_goes_through_the_client_and_prints_the_reply_or_the_failed_connect()
        {
            var server = CommandServer.Start(GameStart.Game, 0);
            int port = server.port;
            try
            {
                Environment.SetEnvironmentVariable("GAME_COMMAND_PORT", port.ToString());
                TestWorld.Boot();
                // Carriage returns are removed so the expected text matches whatever line endings
                // the output used.
                Assert.Equal("Test!!!!\n[error] unknown command: Nope\n", TestWorld.Play("wait 1\ncommand Test 1\ncommand Nope\n").Replace("\r", ""));

                server.Stop();
                TestWorld.Boot();
                Assert.Equal($"command: cannot connect to the command server at localhost:{port}", TestWorld.Play("command Test 1\n").Trim());
                Assert.Empty(TestWorld.Errors);
            }
            finally
            {
                // Stop runs again here so the server and the port variable are cleared even when
                // an assertion failed; on success Stop is called twice.
                server.Stop();
                Environment.SetEnvironmentVariable("GAME_COMMAND_PORT", null);
            }
        }
    }
}
