namespace Fenratro
{
    public static class Logger
    {
        public static void Log(object message, LogLevel level = LogLevel.MESSAGE, string color = null) { }
        public static void LogError(object message) { }
        public enum LogLevel
        {
            MESSAGE
        }
    }
}
