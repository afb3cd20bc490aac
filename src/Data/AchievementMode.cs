namespace Fenratro.Data
{
    public enum AchievementMode
    {
        Normal,
        OneGame,
        Total
    }
}
