namespace Fenratro.Data.Graph
{
    /// <summary>A vertex of a <see cref="GameBidirectionalTree{T}"/>: its id and its state on screen.</summary>
    public class BaseNode
    {
        public string Id { get; set; }
        public eSkillNodeType CurrentState { get; set; }

        public override string ToString()
        {
            return Id;
        }
    }
}
