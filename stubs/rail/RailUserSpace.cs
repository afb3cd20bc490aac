// Stands in for the WeGame SDK's user space (player works such as mods), over the local rail folder:
// <root>/works/<id>/ is the stored work (work.json with its name, description, version and metadata, preview.png,
// and content/), <root>/local/<id>/ its downloaded copy and <root>/local/<id>.version that copy's version.
// Every stored work counts as subscribed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace rail
{
    internal class RailUserSpaceHelperImpl : IRailUserSpaceHelper
    {
        public IRailSpaceWork CreateSpaceWork(EnumRailSpaceWorkType type) { return new RailSpaceWorkImpl(0); }

        public IRailSpaceWork OpenSpaceWork(SpaceWorkID id) { return new RailSpaceWorkImpl(id.id_); }

        public RailResult AsyncGetMySubscribedWorks(uint offset, uint max_works, EnumRailSpaceWorkType type, string user_data = "")
        {
            var result = new AsyncGetMySubscribedWorksResult();
            result.spacework_descriptors.AddRange(Subscribed(offset, max_works));
            rail_api.Post(RAILEventID.kRailEventUserSpaceGetMySubscribedWorksResult, result, user_data);
            return RailResult.kSuccess;
        }

        public RailResult GetMySubscribedWorks(uint offset, uint max_works, EnumRailSpaceWorkType type, QueryMySubscribedSpaceWorksResult result)
        {
            result.spacework_descriptors.Clear();
            result.spacework_descriptors.AddRange(Subscribed(offset, max_works));
            return RailResult.kSuccess;
        }

        private static IEnumerable<RailSpaceWorkDescriptor> Subscribed(uint offset, uint max_works)
        {
            return RailSpaceWorkImpl.StoredIds().Skip((int) offset).Take((int) max_works)
                .Select(id => new RailSpaceWorkDescriptor { id = new SpaceWorkID(id), name = RailSpaceWorkImpl.ReadMeta(id).Name });
        }
    }

    internal class WorkMeta
    {
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string Version { get; set; } = string.Empty;
        public Dictionary<string, string> Metadata { get; set; } = new Dictionary<string, string>();
    }

    internal class RailSpaceWorkImpl : IRailSpaceWork
    {
        private ulong id;
        private WorkMeta meta;
        private bool edited;
        private string contentFolder;
        private string previewImage;

        public RailSpaceWorkImpl(ulong id)
        {
            this.id = id;
            meta = ReadMeta(id);
        }

        private static string WorkFolder(ulong id) { return Path.Combine(RailPaths.Works, id.ToString()); }
        private static string MetaFile(ulong id) { return Path.Combine(WorkFolder(id), "work.json"); }
        private static string ContentFolder(ulong id) { return Path.Combine(WorkFolder(id), "content"); }
        private static string LocalFolder(ulong id) { return Path.Combine(RailPaths.Local, id.ToString()); }
        private static string LocalVersionFile(ulong id) { return LocalFolder(id) + ".version"; }
        private bool Stored => id != 0 && File.Exists(MetaFile(id));

        internal static IEnumerable<ulong> StoredIds()
        {
            if (!Directory.Exists(RailPaths.Works))
            {
                return Enumerable.Empty<ulong>();
            }
            return Directory.EnumerateDirectories(RailPaths.Works)
                .Select(d => ulong.TryParse(Path.GetFileName(d), out var id) ? id : 0)
                .Where(id => id != 0 && File.Exists(MetaFile(id)))
                .OrderBy(id => id);
        }

        internal static WorkMeta ReadMeta(ulong id)
        {
            return id != 0 && File.Exists(MetaFile(id)) ? JsonSerializer.Deserialize<WorkMeta>(File.ReadAllText(MetaFile(id))) : new WorkMeta();
        }

        private RailResult Edit(Action change)
        {
            change();
            edited = true;
            return RailResult.kSuccess;
        }

        public RailResult SetName(string name) { return Edit(() => meta.Name = name); }
        public RailResult SetDescription(string desc) { return Edit(() => meta.Description = desc); }
        public RailResult SetVersion(string version) { return Edit(() => meta.Version = version); }
        public RailResult SetMetadata(string key, string value) { return Edit(() => meta.Metadata[key] = value); }
        public RailResult SetContentFromFolder(string path) { return Edit(() => contentFolder = RailPaths.Native(path)); }
        public RailResult SetPreviewImage(string path) { return Edit(() => previewImage = RailPaths.Native(path)); }

        // With pending changes it uploads them (a new work gets its id), else it downloads the stored work.
        public RailResult StartSync(string user_data)
        {
            if (edited)
            {
                if ((id != 0 && !Stored) || (contentFolder != null && !Directory.Exists(contentFolder)))
                {
                    return RailResult.kFailure;
                }
                if (id == 0)
                {
                    id = StoredIds().DefaultIfEmpty(0UL).Max() + 1;
                }
                Directory.CreateDirectory(WorkFolder(id));
                if (contentFolder != null)
                {
                    CopyFolder(contentFolder, ContentFolder(id));
                }
                if (previewImage != null && File.Exists(previewImage))
                {
                    File.Copy(previewImage, Path.Combine(WorkFolder(id), "preview.png"), true);
                }
                File.WriteAllText(MetaFile(id), JsonSerializer.Serialize(meta));
                edited = false;
            }
            else
            {
                if (!Stored)
                {
                    return RailResult.kFailure;
                }
                CopyFolder(ContentFolder(id), LocalFolder(id));
                File.WriteAllText(LocalVersionFile(id), meta.Version);
            }
            rail_api.Post(RAILEventID.kRailEventUserSpaceSyncResult, new SyncSpaceWorkResult { id = new SpaceWorkID(id) }, user_data);
            return RailResult.kSuccess;
        }

        public RailResult AsyncUpdateMetadata(string user_data)
        {
            if (!Stored)
            {
                return RailResult.kFailure;
            }
            meta = ReadMeta(id);
            rail_api.Post(RAILEventID.kRailEventUserSpaceUpdateMetadataResult, new AsyncUpdateMetadataResult { id = new SpaceWorkID(id) }, user_data);
            return RailResult.kSuccess;
        }

        public void Close() { }

        public RailResult GetName(out string name)
        {
            name = meta.Name;
            return RailResult.kSuccess;
        }

        public RailResult GetVersion(out string version)
        {
            version = meta.Version;
            return RailResult.kSuccess;
        }

        public RailResult GetLocalVersion(out string version)
        {
            version = File.Exists(LocalVersionFile(id)) ? File.ReadAllText(LocalVersionFile(id)) : null;
            return version == null ? RailResult.kFailure : RailResult.kSuccess;
        }

        public ulong GetWorkFileSize()
        {
            var folder = ContentFolder(id);
            return Directory.Exists(folder) ? (ulong) new DirectoryInfo(folder).EnumerateFiles("*", SearchOption.AllDirectories).Sum(f => f.Length) : 0;
        }

        public SpaceWorkID GetSpaceWorkID() { return new SpaceWorkID(id); }

        public EnumRailSpaceWorkState GetState()
        {
            var state = EnumRailSpaceWorkState.kRailSpaceWorkStateNone;
            if (Directory.Exists(LocalFolder(id)))
            {
                state |= EnumRailSpaceWorkState.kRailSpaceWorkStateDownloaded;
            }
            GetLocalVersion(out var local);
            if (local != meta.Version)
            {
                state |= EnumRailSpaceWorkState.kRailSpaceWorkStateNeedsSync;
            }
            return state;
        }

        // The path ends with a separator, as the SDK gives it.
        public RailResult GetWorkLocalFolder(out string path)
        {
            path = LocalFolder(id) + Path.DirectorySeparatorChar;
            return Directory.Exists(path) ? RailResult.kSuccess : RailResult.kFailure;
        }

        private static void CopyFolder(string from, string to)
        {
            if (Directory.Exists(to))
            {
                Directory.Delete(to, true);
            }
            Directory.CreateDirectory(to);
            if (!Directory.Exists(from))
            {
                return;
            }
            foreach (var file in Directory.EnumerateFiles(from, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }
    }
}
