using Fenratro.Data;

namespace Fenratro.Platform
{
    public interface IPlatform
    {
        AchievementSaveData LoadAchievementFile(string filename);
        bool SaveAchievementFile(AchievementSaveData data, string filename);
    }
}
