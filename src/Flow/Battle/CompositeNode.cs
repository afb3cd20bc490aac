using System.Collections.Generic;

namespace Fenratro.Flow.Battle
{
    public abstract class CompositeNode : BattleNode
    {
        public List<BattleNode> child = new List<BattleNode>();

        internal override void OnBeforeSerialize(INodeGraph graph)
        {
            if (child != null)
            {
                foreach (var c in child)
                    c?.OnBeforeSerialize(graph);
            }
        }

        internal override void OnAfterDeserialize(INodeGraph graph)
        {
            if (child != null)
            {
                foreach (var c in child)
                    c?.OnAfterDeserialize(graph);
            }
        }
    }
}
