using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenratro.Data;

namespace Fenratro.Platform
{
    public interface ICloudFileStorage
    {
        int GetFileCount();
        bool IsSaveFileExist(string filename);
        TitleSave GetFileInfo(string filename);
        IList<TitleSave> ListFile();
        GameData LoadFile(string filename);
        Task<GameData> LoadFileAsync(string filename);
        bool SaveFile(GameData data, string filename);
        Task<bool> SaveFileAsync(GameData data, string filename);
        DateTime GetFileTimeStamp(string path);
        void DeleteFile(string path);
    }
}
