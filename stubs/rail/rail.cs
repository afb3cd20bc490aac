// Stands in for the WeGame platform SDK's C# binding (namespace rail): its ids, enums, event data and interfaces,
// as the game calls them. The working parts over a local folder are in RailApi.cs, RailStorage.cs and RailUserSpace.cs.
using System;
using System.Collections.Generic;

namespace rail
{
    public enum RailResult
    {
        kSuccess = 0,
        kFailure = 1010001
    }

    public enum RAILEventID
    {
        kRailEventSystemStateChanged = 2,
        kRailEventAchievementPlayerAchievementReceived = 2101,
        kRailEventAchievementPlayerAchievementStored = 2102,
        kRailEventUserSpaceGetMySubscribedWorksResult = 4001,
        kRailEventUserSpaceUpdateMetadataResult = 4004,
        kRailEventUserSpaceSyncResult = 4005
    }

    public enum RailSystemState
    {
        kSystemStatePlatformOffline = 2,
        kSystemStatePlatformExit = 3
    }

    public enum EnumRailDirtyWordsType
    {
        kRailDirtyWordsTypeNormalAllowWords = 0,
        kRailDirtyWordsTypeEvil = 1
    }

    public enum EnumRailSpaceWorkType
    {
        kRailSpaceWorkTypeMod = 0
    }

    [Flags]
    public enum EnumRailSpaceWorkState
    {
        kRailSpaceWorkStateNone = 0,
        kRailSpaceWorkStateDownloaded = 1,
        kRailSpaceWorkStateNeedsSync = 2
    }

    public class RailComparableID
    {
        public ulong id_;

        public RailComparableID(ulong id) { id_ = id; }

        public override string ToString() { return id_.ToString(); }
    }

    public class RailGameID : RailComparableID
    {
        public RailGameID(ulong id) : base(id) { }
    }

    public class RailID : RailComparableID
    {
        public RailID(ulong id) : base(id) { }
    }

    public class SpaceWorkID : RailComparableID
    {
        public SpaceWorkID(ulong id) : base(id) { }
    }

    public delegate void RailEventCallBackHandler(RAILEventID eventId, EventBase data);

    public class EventBase
    {
        public RailGameID game_id;
        public RailID rail_id;
        public RailResult result;
        public string user_data;
    }

    public class RailSystemStateChanged : EventBase
    {
        public RailSystemState state;
    }

    public class SyncSpaceWorkResult : EventBase
    {
        public SpaceWorkID id;
    }

    public class AsyncGetMySubscribedWorksResult : EventBase
    {
        public List<RailSpaceWorkDescriptor> spacework_descriptors = new List<RailSpaceWorkDescriptor>();
    }

    public class AsyncUpdateMetadataResult : EventBase
    {
        public SpaceWorkID id;
    }

    public class RailSpaceWorkDescriptor
    {
        public SpaceWorkID id;
        public string name;
    }

    public class QueryMySubscribedSpaceWorksResult
    {
        public List<RailSpaceWorkDescriptor> spacework_descriptors = new List<RailSpaceWorkDescriptor>();
    }

    public class RailDirtyWordsCheckResult
    {
        public EnumRailDirtyWordsType dirty_type;
    }

    public interface IRailFactory
    {
        IRailPlayer RailPlayer();
        IRailAchievementHelper RailAchievementHelper();
        IRailStorageHelper RailStorageHelper();
        IRailUtils RailUtils();
        IRailUserSpaceHelper RailUserSpaceHelper();
    }

    public interface IRailPlayer
    {
        RailResult GetPlayerName(out string name);
        RailResult GetPlayerDataPath(out string path);
        RailID GetRailID();
    }

    public interface IRailAchievementHelper
    {
        IRailPlayerAchievement CreatePlayerAchievement(RailID player);
    }

    public interface IRailPlayerAchievement
    {
        RailResult AsyncRequestAchievement(string user_data);
        RailResult AsyncTriggerAchievementProgress(string name, uint current_value, uint max_value);
        RailResult CancelAchievement(string name);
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

    public interface IRailUtils
    {
        RailResult DirtyWordsFilter(string words, bool replace_sensitive, RailDirtyWordsCheckResult check_result);
    }

    public interface IRailUserSpaceHelper
    {
        IRailSpaceWork CreateSpaceWork(EnumRailSpaceWorkType type);
        IRailSpaceWork OpenSpaceWork(SpaceWorkID id);
        RailResult AsyncGetMySubscribedWorks(uint offset, uint max_works, EnumRailSpaceWorkType type, string user_data = "");
        RailResult GetMySubscribedWorks(uint offset, uint max_works, EnumRailSpaceWorkType type, QueryMySubscribedSpaceWorksResult result);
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
}
// hrUnity and MonoBehaviours: namespaces the game imports from the platform plug-in; no type of theirs is used.
namespace hrUnity { internal static class Namespace { } }
namespace MonoBehaviours { internal static class Namespace { } }
