namespace Fenratro.Flow
{
    public interface IEventNode
    {
    }
}
