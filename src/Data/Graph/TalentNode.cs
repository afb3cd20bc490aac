namespace Fenratro.Data.Graph
{
    /// <summary>A node of a talent tree; the tree's start node is where automatic learning begins.</summary>
    public class TalentNode : Fenratro.Data.Graph.BaseNode
    {
        public TalentItem Item { get; set; }
        public bool IsStart { get; set; }
    }
}
