namespace Fenratro.Utility
{
    public static class AsyncTools
    {
        public static System.Runtime.CompilerServices.YieldAwaitable ToMainThread() { return default; }
        public static System.Runtime.CompilerServices.YieldAwaitable ToThreadPool() { return default; }
    }
}
