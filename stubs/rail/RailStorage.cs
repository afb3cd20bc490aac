// Stands in for the WeGame SDK's player, cloud storage, dirty-words filter and achievements, over the local rail folder:
// storage files live in <root>/storage (the player data path), achievements in <root>/achievements.txt,
// the dirty-words list in <root>/dirtywords.txt (one word a line; no list: every word allowed),
// and the player's name in <root>/player.txt (else the OS user's name).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace rail
{
    internal class RailPlayerImpl : IRailPlayer
    {
        public RailResult GetPlayerName(out string name)
        {
            name = File.Exists(RailPaths.PlayerName) ? File.ReadAllText(RailPaths.PlayerName).Trim() : Environment.UserName;
            return RailResult.kSuccess;
        }

        public RailResult GetPlayerDataPath(out string path)
        {
            path = RailPaths.Storage;
            Directory.CreateDirectory(path);
            return RailResult.kSuccess;
        }

        public RailID GetRailID() { return rail_api.PlayerId; }
    }

    internal class RailStorageHelperImpl : IRailStorageHelper
    {
        private static string PathOf(string filename)
        {
            return Path.Combine(RailPaths.Storage, RailPaths.Native(filename));
        }

        public bool IsFileExist(string filename) { return File.Exists(PathOf(filename)); }

        public IRailFile OpenFile(string filename, out RailResult result)
        {
            try
            {
                var file = new RailFileImpl(File.ReadAllBytes(PathOf(filename)));
                result = RailResult.kSuccess;
                return file;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                result = RailResult.kFailure;
                return new RailFileImpl(Array.Empty<byte>());
            }
        }

        public IRailFile CreateFile(string filename, out RailResult result)
        {
            try
            {
                var path = PathOf(filename);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                var file = new RailFileImpl(new FileStream(path, FileMode.Create, FileAccess.Write));
                result = RailResult.kSuccess;
                return file;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                result = RailResult.kFailure;
                return new RailFileImpl(Array.Empty<byte>());
            }
        }

        public RailResult RemoveFile(string filename)
        {
            var path = PathOf(filename);
            if (!File.Exists(path))
            {
                return RailResult.kFailure;
            }
            try
            {
                File.Delete(path);
                return RailResult.kSuccess;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return RailResult.kFailure;
            }
        }

        public uint GetFileCount() { return (uint) Files().Count(); }

        public bool ListFiles(List<string> filelist)
        {
            try
            {
                filelist.AddRange(Files().Select(f => Path.GetRelativePath(RailPaths.Storage, f).Replace(Path.DirectorySeparatorChar, '/')));
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }

        private static IEnumerable<string> Files()
        {
            Directory.CreateDirectory(RailPaths.Storage);
            return Directory.EnumerateFiles(RailPaths.Storage, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal);
        }
    }

    // A file opened for reading holds its whole content; one created for writing holds its stream until Close.
    internal class RailFileImpl : IRailFile
    {
        private readonly byte[] content;
        private FileStream stream;

        public RailFileImpl(byte[] content) { this.content = content; }

        public RailFileImpl(FileStream stream) { this.stream = stream; content = Array.Empty<byte>(); }

        public void Close()
        {
            stream?.Dispose();
            stream = null;
        }

        public void Release() { Close(); }

        public uint GetSize() { return (uint) content.Length; }

        public uint Read(byte[] buff, uint bytes_to_read, out RailResult result)
        {
            var n = (int) Math.Min(Math.Min(bytes_to_read, (uint) content.Length), (uint) buff.Length);
            Array.Copy(content, buff, n);
            result = n == bytes_to_read ? RailResult.kSuccess : RailResult.kFailure;
            return (uint) n;
        }

        public uint Read(byte[] buff, uint bytes_to_read) { return Read(buff, bytes_to_read, out _); }

        public uint Write(byte[] buff, uint bytes_to_write, out RailResult result)
        {
            if (stream == null || bytes_to_write > buff.Length)
            {
                result = RailResult.kFailure;
                return 0;
            }
            try
            {
                stream.Write(buff, 0, (int) bytes_to_write);
                result = RailResult.kSuccess;
                return bytes_to_write;
            }
            catch (IOException)
            {
                result = RailResult.kFailure;
                return 0;
            }
        }

        public uint Write(byte[] buff, uint bytes_to_write) { return Write(buff, bytes_to_write, out _); }
    }

    internal class RailUtilsImpl : IRailUtils
    {
        public RailResult DirtyWordsFilter(string words, bool replace_sensitive, RailDirtyWordsCheckResult check_result)
        {
            var dirty = File.Exists(RailPaths.DirtyWords)
                && File.ReadLines(RailPaths.DirtyWords).Select(l => l.Trim()).Any(l => l.Length > 0 && (words ?? string.Empty).Contains(l, StringComparison.OrdinalIgnoreCase));
            check_result.dirty_type = dirty ? EnumRailDirtyWordsType.kRailDirtyWordsTypeEvil : EnumRailDirtyWordsType.kRailDirtyWordsTypeNormalAllowWords;
            return RailResult.kSuccess;
        }
    }

    internal class RailAchievementHelperImpl : IRailAchievementHelper
    {
        public IRailPlayerAchievement CreatePlayerAchievement(RailID player) { return new RailPlayerAchievementImpl(); }
    }

    // The achievements file holds a line "name<TAB>current<TAB>max" for each achievement with progress.
    internal class RailPlayerAchievementImpl : IRailPlayerAchievement
    {
        private readonly Dictionary<string, (uint current, uint max)> progress = new Dictionary<string, (uint, uint)>();

        public RailResult AsyncRequestAchievement(string user_data)
        {
            progress.Clear();
            if (File.Exists(RailPaths.Achievements))
            {
                foreach (var cells in File.ReadLines(RailPaths.Achievements).Select(l => l.Split('\t')).Where(c => c.Length == 3))
                {
                    progress[cells[0]] = (uint.Parse(cells[1]), uint.Parse(cells[2]));
                }
            }
            rail_api.Post(RAILEventID.kRailEventAchievementPlayerAchievementReceived, new EventBase(), user_data);
            return RailResult.kSuccess;
        }

        public RailResult AsyncTriggerAchievementProgress(string name, uint current_value, uint max_value)
        {
            progress[name] = (current_value, max_value);
            Save();
            rail_api.Post(RAILEventID.kRailEventAchievementPlayerAchievementStored, new EventBase(), string.Empty);
            return RailResult.kSuccess;
        }

        public RailResult CancelAchievement(string name)
        {
            progress.Remove(name);
            Save();
            return RailResult.kSuccess;
        }

        private void Save()
        {
            Directory.CreateDirectory(RailPaths.Root);
            File.WriteAllLines(RailPaths.Achievements, progress.Select(p => $"{p.Key}\t{p.Value.current}\t{p.Value.max}"));
        }
    }
}
