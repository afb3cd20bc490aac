namespace Fenratro.Flow
{
    /// <summary>A node of a <see cref="BaseFlowGraph"/> (and a timed action of Game.Time): GetValue runs it.</summary>
    public interface IFlowNode
    {
        Status GetValue();
    }
}
