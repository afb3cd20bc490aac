namespace Fenratro.Battle
{
    public interface IBattleAI
    {
    }
}
