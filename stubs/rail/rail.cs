// Small working replacement for the WeGame platform SDK (rail) over a local folder.
using System;
using System.Collections.Generic;

namespace rail
{
    public class AsyncGetMySubscribedWorksResult : rail.EventBase
    {
        public List<RailSpaceWorkDescriptor> spacework_descriptors;
    }

    public class AsyncUpdateMetadataResult : rail.EventBase
    {
    }

    public enum EnumRailDirtyWordsType
    {
        kRailDirtyWordsTypeNormalAllowWords
    }

    public enum EnumRailSpaceWorkState
    {

    }

    public enum EnumRailSpaceWorkType
    {
        kRailSpaceWorkTypeMod
    }

    public class EventBase
    {
        public RailGameID game_id;
        public RailID rail_id;
        public RailResult result;
        public string user_data;
    }

    public interface IRailAchievementHelper
    {
        IRailPlayerAchievement CreatePlayerAchievement(RailID player);
    }

    public interface IRailFactory
    {
        IRailPlayer RailPlayer();
        IRailAchievementHelper RailAchievementHelper();
        IRailStorageHelper RailStorageHelper();
        IRailUtils RailUtils();
        IRailUserSpaceHelper RailUserSpaceHelper();
    }

    public interface IRailFile
    {
        void Close();
        void Release();
        uint GetSize();
        uint Read(byte[] buff, uint bytes_to_read, out RailResult result);
        uint Read(byte[] buff, uint bytes_to_read);
        uint Write(byte[] buff, uint bytes_to_write, out RailResult result);
        uint Write(byte[] buff, uint bytes_to_write);
    }

    public interface IRailPlayer
    {
        RailResult GetPlayerName(out string name);
        RailResult GetPlayerDataPath(out string path);
        RailID GetRailID();
    }

    public interface IRailPlayerAchievement
    {
        RailResult AsyncRequestAchievement(string user_data);
        RailResult AsyncTriggerAchievementProgress(string name, uint current_value, uint max_value);
        RailResult CancelAchievement(string name);
    }

    public interface IRailSpaceWork
    {
        RailResult AsyncUpdateMetadata(string user_data);
        void Close();
        RailResult GetLocalVersion(out string version);
        RailResult GetName(out string name);
        RailResult GetVersion(out string version);
        ulong GetWorkFileSize();
        RailResult StartSync(string user_data);
        SpaceWorkID GetSpaceWorkID();
        EnumRailSpaceWorkState GetState();
        RailResult GetWorkLocalFolder(out string path);
        RailResult SetContentFromFolder(string path);
        RailResult SetDescription(string desc);
        RailResult SetMetadata(string key, string value);
        RailResult SetName(string name);
        RailResult SetPreviewImage(string path);
        RailResult SetVersion(string version);
    }

    public interface IRailStorageHelper
    {
        bool IsFileExist(string filename);
        IRailFile OpenFile(string filename, out RailResult result);
        IRailFile CreateFile(string filename, out RailResult result);
        RailResult RemoveFile(string filename);
        uint GetFileCount();
        bool ListFiles(List<string> filelist);
    }

    public interface IRailUserSpaceHelper
    {
        IRailSpaceWork CreateSpaceWork(EnumRailSpaceWorkType type);
        IRailSpaceWork OpenSpaceWork(SpaceWorkID id);
        RailResult AsyncGetMySubscribedWorks(uint offset, uint max_works, EnumRailSpaceWorkType type, string user_data = "");
        RailResult GetMySubscribedWorks(uint offset, uint max_works, EnumRailSpaceWorkType type, QueryMySubscribedSpaceWorksResult result);
    }

    public interface IRailUtils
    {
        RailResult DirtyWordsFilter(string words, bool replace_sensitive, RailDirtyWordsCheckResult check_result);
    }

    public class QueryMySubscribedSpaceWorksResult
    {
        public List<RailSpaceWorkDescriptor> spacework_descriptors;
    }

    public static class rail_api
    {
        public static IRailFactory RailFactory() { return default; }
        public static bool RailNeedRestartAppForCheckingEnvironment(RailGameID game_id, int argc, string[] argv) { return default; }
        public static bool RailInitialize() { return default; }
        public static void RailFireEvents() { }
        public static void RailFinalize() { }
    }

    public class RailCallBackHelper
    {
        public static RailCallBackHelper Instance { get; }
        public RailResult RegisterCallback(RAILEventID event_id, RailEventCallBackHandler handler) { return default; }
        public void UnregisterCallback(RAILEventID event_id, RailEventCallBackHandler handler) { }
        public void UnregisterCallback(RAILEventID event_id) { }
    }

    public class RailDirtyWordsCheckResult
    {
        public EnumRailDirtyWordsType dirty_type;
    }

    public delegate void RailEventCallBackHandler(RAILEventID eventId, EventBase data);

    public enum RAILEventID
    {
        kRailEventAchievementPlayerAchievementReceived,
        kRailEventAchievementPlayerAchievementStored,
        kRailEventSystemStateChanged,
        kRailEventUserSpaceGetMySubscribedWorksResult,
        kRailEventUserSpaceSyncResult,
        kRailEventUserSpaceUpdateMetadataResult
    }

    public class RailGameID
    {
        public RailGameID(ulong id) { }
    }

    public class RailID
    {
    }

    public enum RailResult
    {
        kSuccess,
        kFailure
    }

    public class RailSpaceWorkDescriptor
    {
        public SpaceWorkID id;
        public string name;
    }

    public enum RailSystemState
    {
        kSystemStatePlatformOffline,
        kSystemStatePlatformExit
    }

    public class RailSystemStateChanged : rail.EventBase
    {
        public RailSystemState state;
    }

    public class SpaceWorkID
    {
        public SpaceWorkID(ulong id) { }
        public ulong id_;
    }

    public class SyncSpaceWorkResult : rail.EventBase
    {
        public SpaceWorkID id;
    }
}
// hrUnity and MonoBehaviours: namespaces the game imports from the platform plug-in; no type of theirs is used.
namespace hrUnity { internal static class Namespace { } }
namespace MonoBehaviours { internal static class Namespace { } }
