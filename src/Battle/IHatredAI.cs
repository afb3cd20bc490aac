namespace Fenratro.Battle
{
    public interface IHatredAI
    {
    }
}
