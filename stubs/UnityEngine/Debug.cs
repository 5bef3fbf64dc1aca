// Stand-in for UnityEngine's Debug and LogType: messages go to the console and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error, Assert, Warning, Log, Exception
    }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace); }

        static void Write(LogType type, object message, string stackTrace = null)
        {
            string text = message == null ? "Null" : message.ToString();
            // Unity sends log messages to its own console and log file; this stub prints them to
            // standard output instead, prefixing every type except Log.
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.RaiseLog(text, stackTrace ?? new System.Diagnostics.StackTrace(2, false).ToString(), type);
        }
    }
}
