// Stands in for the WeGame SDK's entry points (rail_api) and its callback dispatcher (RailCallBackHelper).
// Everything is kept under one folder: the environment variable RAIL_ROOT, else <temp>/rail.
// Async calls queue their result events; RailFireEvents delivers them to the registered callbacks.
using System;
using System.Collections.Generic;
using System.IO;

namespace rail
{
    public static class rail_api
    {
        private static readonly RailFactoryImpl factory = new RailFactoryImpl();
        private static readonly Queue<(RAILEventID id, EventBase data)> events = new Queue<(RAILEventID, EventBase)>();

        internal static readonly RailGameID GameId = new RailGameID(2000494);
        internal static readonly RailID PlayerId = new RailID(1);

        public static IRailFactory RailFactory() { return factory; }

        // The game is never launched by the platform client here, so a restart is always asked for.
        public static bool RailNeedRestartAppForCheckingEnvironment(RailGameID game_id, int argc, string[] argv) { return true; }

        public static bool RailInitialize()
        {
            Directory.CreateDirectory(RailPaths.Storage);
            return true;
        }

        public static void RailFireEvents()
        {
            int count;
            lock (events)
            {
                count = events.Count;
            }
            for (int i = 0; i < count; i++)
            {
                (RAILEventID id, EventBase data) e;
                lock (events)
                {
                    e = events.Dequeue();
                }
                RailCallBackHelper.Instance.Dispatch(e.id, e.data);
            }
        }

        public static void RailFinalize()
        {
            lock (events)
            {
                events.Clear();
            }
        }

        internal static void Post(RAILEventID id, EventBase data, string user_data)
        {
            data.result = RailResult.kSuccess;
            data.game_id = GameId;
            data.rail_id = PlayerId;
            data.user_data = user_data;
            lock (events)
            {
                events.Enqueue((id, data));
            }
        }
    }

    public class RailCallBackHelper
    {
        public static RailCallBackHelper Instance { get; } = new RailCallBackHelper();

        private readonly Dictionary<RAILEventID, List<RailEventCallBackHandler>> handlers = new Dictionary<RAILEventID, List<RailEventCallBackHandler>>();

        public RailResult RegisterCallback(RAILEventID event_id, RailEventCallBackHandler handler)
        {
            lock (handlers)
            {
                if (!handlers.TryGetValue(event_id, out var list))
                {
                    handlers[event_id] = list = new List<RailEventCallBackHandler>();
                }
                list.Add(handler);
            }
            return RailResult.kSuccess;
        }

        public void UnregisterCallback(RAILEventID event_id, RailEventCallBackHandler handler)
        {
            lock (handlers)
            {
                if (handlers.TryGetValue(event_id, out var list))
                {
                    list.Remove(handler);
                }
            }
        }

        public void UnregisterCallback(RAILEventID event_id)
        {
            lock (handlers)
            {
                handlers.Remove(event_id);
            }
        }

        internal void Dispatch(RAILEventID event_id, EventBase data)
        {
            RailEventCallBackHandler[] copy;
            lock (handlers)
            {
                if (!handlers.TryGetValue(event_id, out var list))
                {
                    return;
                }
                copy = list.ToArray();
            }
            foreach (var handler in copy)
            {
                handler(event_id, data);
            }
        }
    }

    internal static class RailPaths
    {
        public static string Root
        {
            get
            {
                var root = Environment.GetEnvironmentVariable("RAIL_ROOT");
                return Path.GetFullPath(string.IsNullOrEmpty(root) ? Path.Combine(Path.GetTempPath(), "rail") : root);
            }
        }

        public static string Storage => Path.Combine(Root, "storage");
        public static string Achievements => Path.Combine(Root, "achievements.txt");
        public static string DirtyWords => Path.Combine(Root, "dirtywords.txt");
        public static string PlayerName => Path.Combine(Root, "player.txt");
        public static string Works => Path.Combine(Root, "works");
        public static string Local => Path.Combine(Root, "local");

        // The game hands the SDK Windows paths: a backslash is a separator.
        public static string Native(string path)
        {
            return path?.Replace('\\', Path.DirectorySeparatorChar);
        }
    }

    internal class RailFactoryImpl : IRailFactory
    {
        private readonly RailPlayerImpl player = new RailPlayerImpl();
        private readonly RailAchievementHelperImpl achievements = new RailAchievementHelperImpl();
        private readonly RailStorageHelperImpl storage = new RailStorageHelperImpl();
        private readonly RailUtilsImpl utils = new RailUtilsImpl();
        private readonly RailUserSpaceHelperImpl userSpace = new RailUserSpaceHelperImpl();

        public IRailPlayer RailPlayer() { return player; }
        public IRailAchievementHelper RailAchievementHelper() { return achievements; }
        public IRailStorageHelper RailStorageHelper() { return storage; }
        public IRailUtils RailUtils() { return utils; }
        public IRailUserSpaceHelper RailUserSpaceHelper() { return userSpace; }
    }
}
