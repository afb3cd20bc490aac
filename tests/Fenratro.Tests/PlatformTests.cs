using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Fenratro.Data;
using Fenratro.Mod;
using Fenratro.Platform;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Fenratro.Tests
{
    // The rail stand-in reads the process-wide RAIL_ROOT: every test here gets a fresh folder and they never run in parallel.
    [Collection("Game")]
    public class PlatformTests : IDisposable
    {
        readonly TempFolder folder = new TempFolder();
        readonly string root;
        readonly string storage;
        readonly WeGamePlatform platform;

        public PlatformTests()
        {
            root = folder.Root;
            storage = Path.Combine(root, "storage");
            Environment.SetEnvironmentVariable("RAIL_ROOT", root);
            platform = new GameObject("Platform").AddComponent<WeGamePlatform>();
        }

        public void Dispose()
        {
            UnityEngine.Object.Destroy(platform.gameObject);
            Environment.SetEnvironmentVariable("RAIL_ROOT", null);
            Game.Data = null;
            if (Game.Time is Component time)
                UnityEngine.Object.Destroy(time.gameObject);
            Game.Time = null;
            Game.PlayData = null;
            folder.Dispose();
        }

        // Runs frames (WeGamePlatform.Update fires the rail events) until the task is done.
        static T Run<T>(Task<T> task)
        {
            for (int i = 0; i < 500 && !task.IsCompleted; i++)
            {
                EngineLoop.Tick();
                Thread.Sleep(5);
            }
            Assert.True(task.IsCompleted, "the platform task never completed");
            return task.Result;
        }

        static GameData NewGame()
        {
            var manager = new CharacterManager();
            manager.Characters["player"] = new Character { Id = "player", Name = "小明", Level = 7 };
            var data = new GameData(manager) { PlayerSurname = "王", PlayerName = "小明", DaysFromBeginning = 12, PlayerAreaId = "ar00001" };
            data.Flag["door_open"] = 1;
            data.AvailableNicknames.Add("hero");
            data.PlayerPostioion = new Vector3(1, 2, 3);
            data.NewInvenotyNo();
            return data;
        }

        [Fact]
        public async Task SaveListAndLoadGame()
        {
            var food = new NormalBufferItem { Id = "food01", Name = "包子", TotalTime = 6, TriggerTime = 2 };
            var dataManager = new DataManager(null, null);
            dataManager.Add(food);
            Game.Data = dataManager;
            Game.Time = new GameObject("Time").AddComponent<Fenratro.Features.TimeSystem>();
            var game = Game.PlayData = NewGame();
            var ghost = new Character { Id = "ghost" };
            game.Character.Characters["ghost"] = ghost;
            game.AddNormalBuffer(game.Character["player"], food, true);
            game.AddNormalBuffer(ghost, food, false);
            game.Character.Characters.Remove("ghost");
            platform.SaveAchievementFile(new AchievementSaveData(), "AchievementSaveData.json");

            Assert.True(platform.SaveFile(game, "slot1.save"));
            Assert.True(await platform.SaveFileAsync(game, "slot2.save"));

            var titles = platform.ListFile();
            Assert.Equal(2, titles.Count);
            Assert.All(titles, t => Assert.Equal("王小明", t.PlayerSurname + t.PlayerName));
            Assert.Equal(12, platform.GetFileInfo("slot1.save").DaysFromBeginning);
            Assert.Equal(3, platform.GetFileCount());
            Assert.NotEqual(DateTime.MinValue, platform.GetFileTimeStamp("slot1.save"));

            foreach (var loaded in new[] { platform.LoadFile("slot1.save"), await platform.LoadFileAsync("slot2.save") })
            {
                Assert.Equal("ar00001", loaded.PlayerAreaId);
                Assert.Equal(1, loaded.Flag["door_open"]);
                Assert.Equal(new[] { "defaultNickname", "hero" }, loaded.AvailableNicknames);
                Assert.Equal(new Vector3(1, 2, 3), loaded.PlayerPostioion);
                Assert.Equal(2, loaded.NewInvenotyNo());
                Assert.Equal(7, loaded.Character["player"].Level);
                // the buffer of a character that is gone is dropped; the other keeps its timed tick
                Assert.Equal(("food01", 6, true), Assert.Single(loaded.NormalBuffers).Value);
                Assert.Contains(loaded.TimeTokens, t => t.Name == "player_food01" && t.Action is Fenratro.Flow.NormalBufferAction);
            }

            platform.DeleteFile("slot1.save");
            Assert.False(platform.IsSaveFileExist("slot1.save"));
        }

        [Fact]
        public void AchievementFileSavedAndLoaded()
        {
            var data = new AchievementSaveData();
            data.AchievementFlags["kills"] = 5;
            data.GameStartedFlag["started"] = 1;

            Assert.True(platform.SaveAchievementFile(data, "AchievementSaveData.json"));
            data.AchievementFlags["kills"] = 6;
            Assert.True(platform.SaveAchievementFile(data, "AchievementSaveData.json"));
            var loaded = platform.LoadAchievementFile("AchievementSaveData.json");

            Assert.Equal(6, loaded.AchievementFlags["kills"]);
            Assert.Equal(1, loaded.GameStartedFlag["started"]);
        }

        [Theory]
        [InlineData("江湖好漢", true, true)]
        [InlineData("a BadWord here", true, false)]
        [InlineData("a BadWord here", false, true)]
        public void WordCheckedAgainstTheWordList(string word, bool withList, bool allowed)
        {
            if (withList)
                File.WriteAllLines(Path.Combine(root, "dirtywords.txt"), new[] { "badword", "" });
            File.WriteAllText(Path.Combine(root, "player.txt"), "Tester");

            Assert.False(platform.Initialize());
            Assert.False(platform.SetAchievement("ach01", 1, 1));
            Assert.Equal("Tester", platform.PlayerName);
            Assert.Equal(allowed, platform.CheckWordLegality(word));
        }

        static ModInfo WriteMod(string folder, string version)
        {
            Directory.CreateDirectory(Path.Combine(folder, "Config"));
            File.WriteAllText(Path.Combine(folder, "Config", "Item.txt"), "Id\tName");
            File.WriteAllBytes(Path.Combine(folder, "preview.png"), new byte[] { 1, 2, 3 });
            var info = new ModInfo { Name = "My {mod}", Version = version, Author = "me", FolderPath = folder };
            File.WriteAllText(Path.Combine(folder, ModInfo.FileName), JsonConvert.SerializeObject(info));
            return info;
        }

        [Fact]
        public void ModUploadedThenSyncedAndListed()
        {
            var info = WriteMod(Path.Combine(root, "mymod"), "1.0");

            Assert.True(Run(platform.UpdateModAsync(info, true)));
            Assert.NotEqual(0UL, info.UID);
            Assert.Equal(info.UID, JsonConvert.DeserializeObject<ModInfo>(File.ReadAllText(Path.Combine(info.FolderPath, "Mod.config"))).UID);
            Assert.True(File.Exists(Path.Combine(root, "works", info.UID.ToString(), "preview.png")));

            Assert.True(Run(platform.SyncMods()));
            var mod = Assert.Single(platform.GetMods());
            Assert.Equal((info.UID, "My {mod}", "1.0", ModState.Remote), (mod.UID, mod.Name, mod.Version, mod.State));
            Assert.True(File.Exists(Path.Combine(mod.FolderPath, "Config.zip")));

            // an existing mod: the same work gets the new version
            info.Version = "1.1";
            File.WriteAllText(Path.Combine(info.FolderPath, ModInfo.FileName), JsonConvert.SerializeObject(info));
            Assert.True(Run(platform.UpdateModAsync(info, false)));
            Assert.True(Run(platform.SyncMods()));
            mod = Assert.Single(platform.GetMods());
            Assert.Equal((info.UID, "1.1"), (mod.UID, mod.Version));
        }

        [Fact]
        public void MissingFileGivesNothing()
        {
            Assert.Null(platform.LoadFile("none.save"));
            Assert.Null(platform.GetFileInfo("none.save"));
            Assert.Null(platform.LoadAchievementFile("none.json"));
            Assert.False(Run(platform.UpdateModAsync(new ModInfo { FolderPath = Path.Combine(root, "nomod") }, true)));
            Assert.False(Run(platform.SyncMods()));
            Assert.Empty(platform.GetMods());
        }

        [Fact]
        public void FailedOpenGivesNothing()
        {
            // a folder where the save file should be: it can be neither opened nor created
            Directory.CreateDirectory(Path.Combine(storage, "slot1.save"));
            File.WriteAllText(Path.Combine(storage, "broken.save"), "not a save");

            Assert.Null(platform.LoadFile("slot1.save"));
            Assert.False(platform.SaveFile(NewGame(), "slot1.save"));
            Assert.Throws<InvalidDataException>(() => platform.GetFileInfo("broken.save"));
            Assert.Empty(platform.ListFile());
        }

        [Fact]
        public void NewModAgainstExistingOne()
        {
            var info = WriteMod(Path.Combine(root, "mymod"), "1.0");
            Assert.True(Run(platform.UpdateModAsync(info, true)));
            var first = info.UID;

            // uploaded as new again: a second work
            Assert.True(Run(platform.UpdateModAsync(info, true)));
            Assert.NotEqual(first, info.UID);
            Assert.True(Run(platform.SyncMods()));
            Assert.Equal(2, platform.GetMods().Count);

            // updating a work that was never uploaded fails
            var other = WriteMod(Path.Combine(root, "other"), "1.0");
            other.UID = 999;
            Assert.False(Run(platform.UpdateModAsync(other, false)));
            Assert.Equal(999UL, other.UID);

            // the platform answers the upload with a failure: no id is kept or written
            var failed = WriteMod(Path.Combine(root, "failed"), "1.0");
            rail.RailCallBackHelper.Instance.RegisterCallback(rail.RAILEventID.kRailEventUserSpaceSyncResult, (id, e) => e.result = rail.RailResult.kFailure);
            Assert.False(Run(platform.UpdateModAsync(failed, true)));
            Assert.Equal(0UL, failed.UID);
            Assert.Equal(0UL, JsonConvert.DeserializeObject<ModInfo>(File.ReadAllText(Path.Combine(failed.FolderPath, ModInfo.FileName))).UID);
        }
    }
}
