/*
 * Exposes a command named "Test". It writes a debug log and returns a CommandResource marked
 * complete, carrying a non-error log event with a fixed message.
 */
using CommandLine;
using GardeRen;
using GardeRen.Core.Singletons;
using UnityEngine;
using Log = GardeRen.Log;

namespace ResumePlease.Commands
{
    public class GameCommand
    {
        [CommandLine.Command("Test")]
        public static CommandResource Test(int value)
        {
            Log.Debug("Test");
            return new CommandResource
            {
                complete = true,
                resourceEvent = new CommandLogResourceEvent()
                {
                    error = false,
                    log = "Test!!!!"
                }
            };
        }
    }
}
