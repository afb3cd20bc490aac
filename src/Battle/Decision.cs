namespace Fenratro.Battle
{
    public enum Decision
    {
        Attack,
        Move,
        Rest
    }
}
