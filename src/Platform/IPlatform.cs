using Fenratro.Data;

namespace Fenratro.Platform
{
    public interface IPlatform
    {
        string PlayerName { get; }
        bool Initialize();
        bool SetAchievement(string id, int current_value, int max_value);
        bool ClearAchievement(string id);
        bool CheckWordLegality(string word);
        AchievementSaveData LoadAchievementFile(string filename);
        bool SaveAchievementFile(AchievementSaveData data, string filename);
    }
}
