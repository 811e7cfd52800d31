// Stand-in for UnityEngine's Debug and logger: writes to stderr so that stdout stays the host's screen.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public interface ILogger
    {
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
    }

    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
        public LogType filterLogType { get; set; } = LogType.Log;

        internal void Write(LogType type, object message)
        {
            // Exceptions obey the filter too, so with the default Log filter LogException prints
            // nothing, whereas Unity always lets exceptions through.
            if (!logEnabled || type > filterLogType) return;
            Console.Error.WriteLine("[" + type + "] " + message);
        }
    }

    public static class Debug
    {
        static readonly Logger logger_ = new Logger();
        public static ILogger unityLogger => logger_;
        public static ILogger logger => logger_;

        public static void Log(object message) => logger_.Write(LogType.Log, message);
        public static void LogError(object message) => logger_.Write(LogType.Error, message);
        public static void LogException(Exception exception) => logger_.Write(LogType.Exception, exception);
    }
}
