using System.Collections.Generic;

namespace Fenratro.Flow.Battle
{
    public class CompositeNode : Fenratro.Flow.Battle.BattleNode
    {
        public List<BattleNode> child;
    }
}
