using UnityEngine;

namespace Fenratro.Data.Graph
{
    public class SkillNode : Fenratro.Data.Graph.BaseNode
    {
        public eSkillNodeType CurrentState { get; set; }
        public SkillNodeItem Item { get; set; }
        public Vector2 Postion { get; set; }
    }
}
