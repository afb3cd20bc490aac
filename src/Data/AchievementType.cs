namespace Fenratro.Data
{
    public enum AchievementType
    {
        Collection
    }
}
