/*
 * A static, thread-safe log buffer. Debug, Warning and Error format a message and queue it with
 * its level, and they can be called from any thread. ProcessLogs, which must run on Unity's main
 * thread, drains the queue in order and writes each entry to the Unity console at its level.
 */
using System.Collections.Concurrent;

namespace GardeRen
{
    /// <summary>
    /// 日志先进入队列，由LogManager每帧调用ProcessLogs输出到Unity控制台
    /// </summary>
    public static class Log
    {
        private static readonly ConcurrentQueue<(LogType type, string message)> _logs = new ConcurrentQueue<(LogType, string)>();

        public static void Debug(string format, params object[] args)
        {
            Enqueue(LogType.Debug, format, args);
        }

        public static void Warning(string format, params object[] args)
        {
            Enqueue(LogType.Warning, format, args);
        }

        public static void Error(string format, params object[] args)
        {
            Enqueue(LogType.Error, format, args);
        }

        private static void Enqueue(LogType type, string format, object[] args)
        {
            // string.Format is skipped when there are no args, so a message such as "a {b}" is
            // queued as it is and its braces are not treated as placeholders.
            _logs.Enqueue((type, args.Length == 0 ? format : string.Format(format, args)));
        }

        public static void ProcessLogs()
        {
            while (_logs.TryDequeue(out var log))
            {
                switch (log.type)
                {
                    case LogType.Debug:
                        UnityEngine.Debug.Log(log.message);
                        break;
                    case LogType.Warning:
                        UnityEngine.Debug.LogWarning(log.message);
                        break;
                    // Error, and any other level, goes to LogError.
                    default:
                        UnityEngine.Debug.LogError(log.message);
                        break;
                }
            }
        }
    }
}
