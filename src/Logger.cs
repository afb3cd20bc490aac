namespace Fenratro
{
    public static class Logger
    {
        public static void Log(object message, LogLevel level = LogLevel.MESSAGE, string color = null)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void LogError(object message)
        {
            UnityEngine.Debug.LogError(message);
        }

        public enum LogLevel
        {
            MESSAGE
        }
    }
}
