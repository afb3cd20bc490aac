using System;
using UnityEngine;

namespace Fenratro.Data
{
    /// <summary>
    /// 存檔列表顯示的資料
    /// </summary>
    public interface ISimpleSaveData
    {
        string PlayerSurname { get; set; }
        string PlayerName { get; set; }
        string ScreenShot { get; set; }
        Vector2 ScreenShotSize { get; set; }
        int DaysFromBeginning { get; set; }
        TimeSpan TotalTime { get; set; }
        DateTime GameWorldTime { get; set; }
        string PlayerAreaId { get; set; }
    }
}
