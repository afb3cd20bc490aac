/*
 * A sequence that, when a child fails, calls Undo on every IUndo child from the failing one
 * through the last.
 */
using Fenratro.Battle;
namespace Fenratro.Flow.Battle
{
    [Description("流程控制/技能用流程 執行到失敗為止")]
    public class PriorityChangedNode : SequenceNode
    {
        protected override void OnFaliure(int idx)
        {
            //根號下壞掉之後要回復修改的內容
            //底下這段會遍歷 執行失敗之後一直到最後一個節點上的效果 並把會執行改變的內容取消掉
            for (int i = idx; i < child.Count; ++i)
            {
                if (child[i] is IUndo u)
                    u.Undo();
            }
        }
    }
}
