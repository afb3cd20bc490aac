using System.Collections;
using System.Collections.Generic;
using Fenratro.Flow;
using Fenratro.Flow.Battle;

namespace Fenratro.Battle
{
    /// <summary>
    /// 戰鬥流程圖：戰鬥事件發生時執行同時機的事件節點
    /// </summary>
    public class BattleFlowGraph : INodeGraph, IEnumerable<BattleEventNode>
    {
        private readonly List<BattleEventNode> nodes = new List<BattleEventNode>();

        public void Add(BattleEventNode node)
        {
            nodes.Add(node);
            node.Register();
        }

        public void OnEvent(BattleEventType type, BattleUnit unit)
        {
            foreach (var node in nodes.ToArray())
            {
                if (node.eventType == type)
                    node.OnEvent(unit);
            }
        }

        public IEnumerator<BattleEventNode> GetEnumerator() => nodes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => nodes.GetEnumerator();
    }
}
