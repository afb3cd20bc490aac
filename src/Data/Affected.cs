namespace Fenratro.Data
{
    public enum Affected
    {
        Self,
        Ally,
        Enemy
    }
}
