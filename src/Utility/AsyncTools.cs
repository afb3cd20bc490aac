using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Fenratro.Utility
{
    /// <summary>
    /// Awaitables that move the rest of an async method. Unity posts ToMainThread to its player loop; this host has no
    /// main-thread loop, so both continue on the current synchronization context if any, else on the thread pool.
    /// </summary>
    public static class AsyncTools
    {
        public static YieldAwaitable ToMainThread()
        {
            return Task.Yield();
        }

        public static YieldAwaitable ToThreadPool()
        {
            return Task.Yield();
        }
    }
}
