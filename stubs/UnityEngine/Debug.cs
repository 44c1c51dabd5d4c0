// Stand-in for UnityEngine.Debug (Unity engine, not available here): log lines go to Host.Logs
// ("[Log] msg", "[Warning] msg", "[Error] msg") and, when Host.EchoLogs is set, to the console.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Host.AddLog("[Log] " + Text(message)); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Host.AddLog("[Warning] " + Text(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Host.AddLog("[Error] " + Text(message)); }
        public static void LogError(object message, Object context) { LogError(message); }

        public static void LogException(Exception exception)
        {
            Host.AddException(exception);
            Host.AddLog("[Error] " + exception);
        }

        public static void LogException(Exception exception, Object context) { LogException(exception); }

        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void Break() { }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }
}
