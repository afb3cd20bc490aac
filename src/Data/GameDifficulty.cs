namespace Fenratro.Data
{
    public enum GameDifficulty
    {
        Normal
    }
}
