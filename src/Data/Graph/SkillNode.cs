using UnityEngine;

namespace Fenratro.Data.Graph
{
    /// <summary>A node of a book's skill tree: its skill and its place on the tree screen.</summary>
    public class SkillNode : Fenratro.Data.Graph.BaseNode
    {
        public SkillNodeItem Item { get; set; }
        public Vector2 Postion { get; set; }
    }
}
