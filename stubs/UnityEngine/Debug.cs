// Stand-in for UnityEngine.Debug (Unity engine, not available here): log lines go to Host.Logs
// ("[Log] msg", "[Warning] msg", "[Error] msg") and, when Host.EchoLogs is set, to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Host.AddLog("[Log] " + Text(message)); }
        public static void LogWarning(object message) { Host.AddLog("[Warning] " + Text(message)); }
        public static void LogError(object message) { Host.AddLog("[Error] " + Text(message)); }

        public static void LogException(Exception exception)
        {
            Host.AddException(exception);
            Host.AddLog("[Error] " + exception);
        }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }
}
