using System;
using UnityEngine;

namespace Fenratro.Data
{
    /// <summary>
    /// 存檔的標頭: 存檔列表顯示的資料
    /// </summary>
    public class TitleSave : ISimpleSaveData
    {
        public string PlayerSurname { get; set; }
        public string PlayerName { get; set; }
        public string ScreenShot { get; set; }
        public Vector2 ScreenShotSize { get; set; }
        public int DaysFromBeginning { get; set; }
        public TimeSpan TotalTime { get; set; }
        public DateTime GameWorldTime { get; set; }
        public string PlayerAreaId { get; set; }

        public TitleSave()
        {
        }

        public TitleSave(ISimpleSaveData data)
        {
            PlayerSurname = data.PlayerSurname;
            PlayerName = data.PlayerName;
            ScreenShot = data.ScreenShot;
            ScreenShotSize = data.ScreenShotSize;
            DaysFromBeginning = data.DaysFromBeginning;
            TotalTime = data.TotalTime;
            GameWorldTime = data.GameWorldTime;
            PlayerAreaId = data.PlayerAreaId;
        }
    }
}
