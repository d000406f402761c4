// Stand-in for the Unity engine's Debug log and StackTraceUtility (one line each on standard output).
using System;

namespace UnityEngine {
    public static class Debug {
        public static void Log(object message) {
            Console.Out.WriteLine(message);
        }

        public static void LogFormat(string format, params object[] args) {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message) {
            Console.Out.WriteLine("[Warning] " + message);
        }

        public static void LogWarningFormat(string format, params object[] args) {
            LogWarning(string.Format(format, args));
        }

        public static void LogError(object message) {
            Console.Out.WriteLine("[Error] " + message);
        }

        public static void LogErrorFormat(string format, params object[] args) {
            LogError(string.Format(format, args));
        }
    }

    public static class StackTraceUtility {
        public static string ExtractStackTrace() {
            // Gives the .NET trace text, including this method's own frames, not Unity's format.
            return Environment.StackTrace;
        }
    }
}
