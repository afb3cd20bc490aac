using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using hrUnity;
using Ionic.Zip;
using Ionic.Zlib;
using Fenratro.Data;
using Fenratro.Mod;
using MonoBehaviours;
using Newtonsoft.Json;
using Ninject;
using rail;
using UnityEngine;

namespace Fenratro.Platform
{
    public class WeGamePlatform : MonoBehaviour, IPlatform, ICloudFileStorage, ICloudModManager
    {
        public string PlayerName
        {
            get
            {
                string name = string.Empty;
                rail_api.RailFactory().RailPlayer().GetPlayerName(out name);
                return name;
            }
        }

        [Inject]
        public IKernel Kernel { get; set; }

        private bool everInitialize = false;

        public bool Initialize()
        {
            if (this.everInitialize)
            {
                Logger.LogError("Tried to Initialize the RailSDK twice in one session!");
                return false;
            }

            UnityEngine.Object.DontDestroyOnLoad(this.gameObject);

            string[] errMsg = new string[1] { string.Empty };
            if (rail_api.RailNeedRestartAppForCheckingEnvironment(new RailGameID(2000494), 1, errMsg))
            {
                Logger.LogError("RailNeedRestartAppForCheckingEnvironment");
                return false;
            }

            this.initialized = rail_api.RailInitialize();
            if (!this.initialized)
            {
                Logger.LogError("RailInitialize failed!");
                return false;
            }

            this.everInitialize = true;

            if (rail_api.RailFactory().RailPlayer().GetPlayerDataPath(out var userPath) == RailResult.kSuccess)
            {
                Logger.Log($"Platform data path = {userPath}");
            }

            _SetAchievement();

            RailCallBackHelper.Instance.RegisterCallback(RAILEventID.kRailEventSystemStateChanged, OnRailEventSystemChange);

            return true;
        }

        private IRailPlayerAchievement playerAchievement;

        private bool initialized = false;

        private bool AchievementSuccess = false;

        private void _SetAchievement()
        {
            RailCallBackHelper.Instance.RegisterCallback(RAILEventID.kRailEventAchievementPlayerAchievementReceived, OnAchievementReceived);
            RailCallBackHelper.Instance.RegisterCallback(RAILEventID.kRailEventAchievementPlayerAchievementStored, RailEventAchievementPlayerAchievementStored);

            var factory = rail_api.RailFactory();
            IRailPlayer player_helper = factory.RailPlayer();
            IRailAchievementHelper achievement_helper = factory.RailAchievementHelper();
            playerAchievement = achievement_helper.CreatePlayerAchievement(player_helper.GetRailID());
            playerAchievement.AsyncRequestAchievement("");
        }

        public void OnAchievementReceived(RAILEventID event_id, EventBase data)
        {
            Logger.Log($"EventId = {event_id}, GameId = {data.game_id}, RailId = {data.rail_id}, Result = {data.result}, UserData = {data.user_data}");

            if (data.result == RailResult.kSuccess)
            {
                AchievementSuccess = true;
            }
        }

        public void RailEventAchievementPlayerAchievementStored(RAILEventID event_id, EventBase data)
        {
            return;
        }

        public bool SetAchievement(string id, int current_value, int max_value)
        {
            if (!AchievementSuccess)
            {
                Logger.Log("Wegame成就註冊失敗");
                return false;
            }
            playerAchievement.AsyncTriggerAchievementProgress(id, (uint) current_value, (uint) max_value);
            return true;
        }

        public bool ClearAchievement(string id)
        {
            if (!AchievementSuccess)
            {
                Logger.Log("Wegame成就註冊失敗");
                return false;
            }

            var result = playerAchievement.CancelAchievement(id);

            if (result == RailResult.kSuccess)
            {
                return true;
            }
            return false;
        }

        public AchievementSaveData LoadAchievementFile(string filename)
        {
            var helper = rail_api.RailFactory().RailStorageHelper();
            if (!helper.IsFileExist(filename))
            {
                return null;
            }

            RailResult result;
            IRailFile file = helper.OpenFile(filename, out result);

            if (result != RailResult.kSuccess)
            {
                file.Close();
                file.Release();
                return null;
            }
            byte[] buffer = new byte[file.GetSize()];

            file.Read(buffer, file.GetSize(), out result);

            if (result != RailResult.kSuccess)
            {
                file.Close();
                file.Release();
                return null;
            }
            file.Close();
            file.Release();

            return JsonConvert.DeserializeObject<AchievementSaveData>(System.Text.Encoding.UTF8.GetString(buffer));
        }

        public bool SaveAchievementFile(AchievementSaveData data, string filename)
        {
            var helper = rail_api.RailFactory().RailStorageHelper();
            RailResult result = RailResult.kFailure;

            if (IsSaveFileExist(filename))
            {
                result = helper.RemoveFile(filename);
                if (result != RailResult.kSuccess)
                {
                    return false;
                }
            }
            IRailFile file = helper.CreateFile(filename, out result);

            if (result != RailResult.kSuccess)
            {
                file.Close();
                file.Release();
                return false;
            }

            string json = JsonConvert.SerializeObject(data);

            byte[] bytes = Encoding.UTF8.GetBytes(json);

            file.Write(bytes, (uint) bytes.Length);

            file.Close();
            file.Release();

            return true;
        }

        private void Update()
        {
            rail_api.RailFireEvents();
        }

        private void OnDestroy()
        {
            rail_api.RailFinalize();
        }

        private void OnRailEventSystemChange(RAILEventID id, EventBase data)
        {
            if (data.result != RailResult.kSuccess)
            {
                return;
            }
            if (id == RAILEventID.kRailEventSystemStateChanged)
            {
                var state_data = (RailSystemStateChanged) data;
                switch (state_data.state)
                {
                    case RailSystemState.kSystemStatePlatformOffline:
                    case RailSystemState.kSystemStatePlatformExit:
                        Logger.Log("WeGame Closed !!");
                        Application.Quit();
                        break;
                }
            }
        }

        public int GetFileCount()
        {
            return (int) rail_api.RailFactory().RailStorageHelper().GetFileCount();
        }

        public bool CheckWordLegality(string word)
        {
            RailDirtyWordsCheckResult checkresult = new RailDirtyWordsCheckResult();
            rail_api.RailFactory().RailUtils().DirtyWordsFilter(word, true, checkresult);

            return checkresult.dirty_type == EnumRailDirtyWordsType.kRailDirtyWordsTypeNormalAllowWords;
        }

        public TitleSave GetFileInfo(string filename)
        {
            if (!IsSaveFileExist(filename))
            {
                return null;
            }

            var result = RailResult.kFailure;
            IRailFile file = rail_api.RailFactory().RailStorageHelper().OpenFile(filename, out result);
            if (result != RailResult.kSuccess)
            {
                file.Close();
                file.Release();
                return null;
            }
            byte[] buffer = new byte[file.GetSize()];
            file.Read(buffer, file.GetSize(), out result);
            if (result != RailResult.kSuccess)
            {
                file.Close();
                file.Release();
                return null;
            }
            TitleSave saveInfo = GameDataHepler.GetTitleSave(buffer);
            file.Close();
            file.Release();
            return saveInfo;
        }

        public bool IsSaveFileExist(string filename)
        {
            return rail_api.RailFactory().RailStorageHelper().IsFileExist(filename);
        }

        public IList<TitleSave> ListFile()
        {
            var helper = rail_api.RailFactory().RailStorageHelper();
            var fileListBuf = new List<string>();
            var saveInfos = new List<TitleSave>();
            var result = RailResult.kFailure;
            if (helper.ListFiles(fileListBuf))
            {
                for (int i = 0; i < fileListBuf.Count; i++)
                {
                    IRailFile file = helper.OpenFile(fileListBuf[i], out result);
                    if (result == RailResult.kSuccess)
                    {
                        try
                        {
                            byte[] buffer = new byte [file.GetSize()];
                            file.Read(buffer, (uint) buffer.Length);
                            var saveInfo = GameDataHepler.GetTitleSave(buffer);
                            saveInfos.Add(saveInfo);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError(ex);
                        }
                    }
                    file.Close();
                    file.Release();
                }
            }
            return saveInfos;
        }

        public GameData LoadFile(string filename)
        {
            RailResult result = RailResult.kFailure;

            IRailFile file = rail_api.RailFactory().RailStorageHelper().OpenFile(filename, out result);
            if (result != RailResult.kSuccess)
            {
                file.Close();
                file.Release();
                return null;
            }

            GameData data = null;
            var size = file.GetSize();
            var buffer = new byte[size];
            file.Read(buffer, size, out result);
            if (result == RailResult.kSuccess)
            {
                data = GameDataHepler.LoadFile(buffer, Kernel);
            }

            file.Close();
            file.Release();

            return data;
        }

        public async Task<GameData> LoadFileAsync(string filename)
        {
            RailResult result = RailResult.kFailure;

            IRailFile file = rail_api.RailFactory().RailStorageHelper().OpenFile(filename, out result);
            if (result != RailResult.kSuccess)
            {
                file.Close();
                file.Release();
                return null;
            }

            uint size = file.GetSize();
            var buffer = new byte[size];
            file.Read(buffer, size, out result);

            file.Close();
            file.Release();

            GameData data = null;
            if (result == RailResult.kSuccess)
            {
                data = await GameDataHepler.LoadFileAsync(buffer, Kernel);
            }

            return data;
        }

        public bool SaveFile(GameData data, string filename)
        {
            RailResult result = RailResult.kFailure;
            var helper = rail_api.RailFactory().RailStorageHelper();
            if (helper.IsFileExist(filename))
            {
                result = helper.RemoveFile(filename);
            }

            IRailFile file = helper.CreateFile(filename, out result);
            if (result != RailResult.kSuccess)
            {
                Logger.LogError("WeGame 存檔失敗 !!");
                file.Close();
                file.Release();
                return false;
            }
            
            var buffer = GameDataHepler.SaveFile(data, Kernel);

            file.Write(buffer, (uint) buffer.Length, out result);

            file.Close();
            file.Release();

            return result != RailResult.kFailure;
        }

        public async Task<bool> SaveFileAsync(GameData data, string filename)
        {
            RailResult result = RailResult.kFailure;
            var helper = rail_api.RailFactory().RailStorageHelper();
            if (helper.IsFileExist(filename))
            {
                result = helper.RemoveFile(filename);
            }

            IRailFile file = helper.CreateFile(filename, out result);
            if (result != RailResult.kSuccess)
            {
                Logger.LogError($"WeGame 建立檔案 {filename} 失敗 !!");
                file.Close();
                file.Release();
                return false;
            }

            var buffer = await GameDataHepler.SaveFileAsync(data, Kernel);

            file.Write(buffer, (uint) buffer.Length, out result);

            file.Close();
            file.Release();

            return result != RailResult.kFailure;
        }

        public DateTime GetFileTimeStamp(string path)
        {
            var result = DateTime.MinValue;
            if (rail_api.RailFactory().RailPlayer().GetPlayerDataPath(out var playerPath) != RailResult.kSuccess)
            {
                return result;
            }

            var di = new DirectoryInfo(playerPath);
            foreach (var fi in di.EnumerateFiles("*.save", SearchOption.AllDirectories))
            {
                var fileName = Path.GetFileName(path);
                if (fi.Name != fileName)
                {
                    continue;
                }
                result = fi.LastWriteTime;
            }
            return result;
        }

        public void DeleteFile(string path)
        {
            rail_api.RailFactory().RailStorageHelper().RemoveFile(path);
        }

        public bool IsSupportRemoteMod => true;

        public Task<bool> UpdateModAsync(ModInfo info, bool create = false)
        {
            TaskCompletionSource<bool> t = new TaskCompletionSource<bool>();
            UpdateMod(info, create, ok => t.SetResult(ok));
            
            return t.Task;
        }

        private async void UpdateMod(ModInfo info, bool create = false, Action<bool> callback = null)
        {
            if (!File.Exists(Path.Combine(info.FolderPath, ModInfo.FileName)))
            {
                callback?.Invoke(false);
                return;
            }
            var helper = rail_api.RailFactory().RailUserSpaceHelper();

            var work = create ? helper.CreateSpaceWork(EnumRailSpaceWorkType.kRailSpaceWorkTypeMod) : helper.OpenSpaceWork(new SpaceWorkID(info.UID));

            if (info.State == ModState.Normal)
            {
                var tempPath = Path.Combine(Path.GetTempPath(), "FenratroModUpload");
                if (Directory.Exists(tempPath))
                {
                    Directory.Delete(tempPath, true);
                }
                Directory.CreateDirectory(tempPath);
                var hasPreview = File.Exists(Path.Combine(info.FolderPath, "preview.png"));
                await Task.Factory.StartNew(() =>
                {
                    File.Copy(Path.Combine(info.FolderPath, ModInfo.FileName), Path.Combine(tempPath, ModInfo.FileName));
                    if (hasPreview)
                        File.Copy(Path.Combine(info.FolderPath, "preview.png"), Path.Combine(tempPath, "preview.png"));
                    // 壓縮為 Zip
                    ZipFile zip = new ZipFile(Encoding.UTF8)
                    {
                        CompressionLevel = CompressionLevel.BestSpeed
                    };
                    zip.AddDirectory(info.FolderPath);
                    zip.Save(Path.Combine(tempPath, "Config.zip"));
                });
                work.SetName(info.Name);
                work.SetDescription(info.Description);
                work.SetVersion(info.Version);
                work.SetMetadata("Author", info.Author);
                work.SetMetadata("Id", info.Id);
                work.SetContentFromFolder(tempPath);
                if (hasPreview)
                    work.SetPreviewImage(tempPath + "\\preview.png");
            }

            RailCallBackHelper.Instance.RegisterCallback(RAILEventID.kRailEventUserSpaceSyncResult, (eventId, e) =>
            {
                RailCallBackHelper.Instance.UnregisterCallback(eventId);
                if (eventId == RAILEventID.kRailEventUserSpaceSyncResult)
                {
                    SyncSpaceWorkResult result;
                    if ((result = e as SyncSpaceWorkResult) != null)
                    {
                        Logger.Log("SpaceWork ID = " + result.id);
                        work.Close();
                        if (e.result != RailResult.kSuccess)
                        {
                            callback?.Invoke(false);
                            return;
                        }
                        info.UID = result.id.id_;
                        if (create)
                        {
                            info.UID = result.id.id_;
                            var json = JsonConvert.SerializeObject(info, Formatting.Indented);
                            var configPath = Path.Combine(info.FolderPath, ModInfo.FileName);
                            Logger.Log(info);
                            File.WriteAllText(configPath, json);
                        }
                        callback?.Invoke(true);
                    }
                }
            });
            if (work.StartSync(string.Empty) != RailResult.kSuccess)
            {
                Logger.LogError("StartSync error !!");
                RailCallBackHelper.Instance.UnregisterCallback(RAILEventID.kRailEventUserSpaceSyncResult);
                work.Close();
                callback?.Invoke(false);
            }
        }

        public Task<bool> SyncMods()
        {
            TaskCompletionSource<bool> t = new TaskCompletionSource<bool>();
            
            var helper = rail_api.RailFactory().RailUserSpaceHelper();
            var queue = new Queue<IRailSpaceWork>();

            void OnFinish(bool value)
            {
                RailCallBackHelper.Instance.UnregisterCallback(RAILEventID.kRailEventUserSpaceGetMySubscribedWorksResult, OnGetSubscribedWorksCallback);
                RailCallBackHelper.Instance.UnregisterCallback(RAILEventID.kRailEventUserSpaceUpdateMetadataResult, OnUpdateMetadataCallback);
                RailCallBackHelper.Instance.UnregisterCallback(RAILEventID.kRailEventUserSpaceSyncResult, OnSyncResultCallback);
                t.SetResult(value);
            }
            
            void OnGetSubscribedWorksCallback(RAILEventID eventId, EventBase e)
            {
                if (eventId == RAILEventID.kRailEventUserSpaceGetMySubscribedWorksResult && e.result == RailResult.kSuccess)
                {
                    AsyncGetMySubscribedWorksResult result;
                    if ((result = e as AsyncGetMySubscribedWorksResult) != null)
                    {
                        if (result.spacework_descriptors.Count == 0)
                        {
                            Logger.Log("SpaceWork count = 0 !!");
                            OnFinish(false);
                            return;
                        }
                        for (var i = 0; i < result.spacework_descriptors.Count; ++i)
                        {
                            var spaceWorkInfo = result.spacework_descriptors[i];
                            var w = helper.OpenSpaceWork(spaceWorkInfo.id);
                            Logger.Log(spaceWorkInfo.id + ", " + spaceWorkInfo.name + ", " + w.GetState());
                            queue.Enqueue(w);
                        }
                        if (queue.Peek().AsyncUpdateMetadata(queue.Count.ToString()) != RailResult.kSuccess)
                        {
                            Logger.LogError("AsyncUpdateMetadata error !!");
                            OnFinish(false);
                        }
                        return;
                    }
                }
                Logger.LogError("OnGetSubscribedWorksCallback error !!");
                OnFinish(false);
            }

            void OnUpdateMetadataCallback(RAILEventID eventId, EventBase e)
            {
                if (eventId == RAILEventID.kRailEventUserSpaceUpdateMetadataResult)
                {
                    AsyncUpdateMetadataResult result;
                    if ((result = e as AsyncUpdateMetadataResult) != null)
                    {
                        var w = queue.Peek();
                        w.GetVersion(out var version);
                        w.GetLocalVersion(out var localVersion);
                        w.GetName(out var name);
                        if (version != localVersion && w.GetWorkFileSize() > 0)
                        {
                            if (w.StartSync(string.Empty) != RailResult.kSuccess)
                            {
                                CloseWorkAndUpdateNext();
                                Logger.LogError("StartSync " + name + " error !!");
                                return;
                            }
                            Logger.Log("Start Sync " + name);
                        }
                        else
                        {
                            Logger.Log("Work " + name + " not need to update");
                            CloseWorkAndUpdateNext();
                        }
                        
                    }
                }
            }

            void OnSyncResultCallback(RAILEventID eventId, EventBase e)
            {
                if (eventId == RAILEventID.kRailEventUserSpaceSyncResult)
                {
                    if (e is SyncSpaceWorkResult result)
                    {
                        Logger.Log("Update SpaceWork ID = " + result.id);

                        CloseWorkAndUpdateNext();
                    }
                }
            }

            void CloseWorkAndUpdateNext()
            {
                queue.Dequeue().Close();
                if (queue.Count > 0)
                {
                    if (queue.Peek().AsyncUpdateMetadata(string.Empty) != RailResult.kSuccess)
                    {
                        Logger.LogError("AsyncUpdateMetadata error !!");
                        OnFinish(false);
                    }
                }
                else
                {
                    OnFinish(true);
                }
            }

            RailCallBackHelper.Instance.RegisterCallback(RAILEventID.kRailEventUserSpaceGetMySubscribedWorksResult,
                    OnGetSubscribedWorksCallback);
            RailCallBackHelper.Instance.RegisterCallback(RAILEventID.kRailEventUserSpaceUpdateMetadataResult,
                    OnUpdateMetadataCallback);
            RailCallBackHelper.Instance.RegisterCallback(RAILEventID.kRailEventUserSpaceSyncResult,
                    OnSyncResultCallback);
            if (helper.AsyncGetMySubscribedWorks(0, 100, EnumRailSpaceWorkType.kRailSpaceWorkTypeMod) != RailResult.kSuccess)
            {
                Logger.LogError("AsyncGetMySubscribedWorks error !!");
                OnFinish(false);
            }
            else
            {
                Logger.Log("AsyncGetMySubscribedWorks");
            }

            return t.Task;
        }

        public List<ModInfo> GetMods()
        {
            var query = new QueryMySubscribedSpaceWorksResult();
            var helper = rail_api.RailFactory().RailUserSpaceHelper();
            var result = helper.GetMySubscribedWorks(0, 100, EnumRailSpaceWorkType.kRailSpaceWorkTypeMod, query);
            var list = new List<ModInfo>();
            if (result != RailResult.kSuccess)
            {
                return list;
            }
            for (var i = 0; i < query.spacework_descriptors.Count; ++i)
            {
                var info = query.spacework_descriptors[i];
                var work = helper.OpenSpaceWork(info.id);
                work.GetWorkLocalFolder(out var path);
                var file = path + ModInfo.FileName;
                if (File.Exists(file))
                {
                    var json = File.ReadAllText(file);
                    var modInfo = JsonConvert.DeserializeObject<ModInfo>(json);
                    modInfo.UID = work.GetSpaceWorkID().id_;
                    modInfo.FolderPath = path;
                    modInfo.State = ModState.Remote;
                    list.Add(modInfo);
                }
                work.Close();
            }
            
            return list;
        }
    }
}
