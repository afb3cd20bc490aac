namespace Fenratro.Data
{
    public enum Affected
    {
        Enemy
    }
}
