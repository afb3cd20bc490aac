namespace Fenratro.Flow
{
    public interface INodeGraph
    {
    }
}
