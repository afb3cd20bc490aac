namespace Fenratro.Data
{
    public enum GameDifficulty
    {
        Easy,
        Normal,
        Hard
    }
}
