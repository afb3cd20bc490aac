namespace Fenratro.Battle
{
    public enum AIStatus
    {
        Attack,
        Heal
    }
}
