using Newtonsoft.Json;

using System;

namespace Fenratro.Mod
{
    public class ModInfo
    {
        public const string DefaultId = "J2";
        public const string FileName = "Mod.config";

        public ulong UID;
        /// <summary>
        /// 模組 ID
        /// </summary>
        public string Id = DefaultId;
        /// <summary>
        /// 模組名稱
        /// </summary>
        public string Name = GameConfig.DefaultModName;
        /// <summary>
        /// 模組版本
        /// </summary>
        public string Version = string.Empty;
        /// <summary>
        /// 模組作者
        /// </summary>
        public string Author = string.Empty;
        /// <summary>
        /// 模組說明
        /// </summary>
        public string Description = string.Empty;

        [JsonIgnore]
        public string FolderPath = string.Empty;

        [JsonIgnore]
        public string RemoteVersion = string.Empty;
        
        [JsonIgnore]
        public ModState State;

        [JsonIgnore]
        public bool IsEditable;

        public override string ToString()
        {
            return string.Format("UID = {0}, Id = {1}, Name = {2}, Ver = {3}, RemoteVer = {4}, Desc = {5}, Folder = {6}", UID, Id, Name, Version, RemoteVersion, Description, FolderPath);
        }
    }
}
