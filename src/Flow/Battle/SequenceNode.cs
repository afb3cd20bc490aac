/*
 * Runs children in order, skipping nulls, and succeeds only if every child succeeds; an empty list
 * succeeds.
 */
using Fenratro.Data;

namespace Fenratro.Flow.Battle
{
    [Description("流程控制/SequenceNode")]
    public class SequenceNode : CompositeNode
    {
        public override Status GetValue()
        {
            if (child == null || child.Count == 0)
            {
                return Status.Success;
            }

            for (int i = 0; i < child.Count; i++)
            {
                BattleNode node = child[i];
                if (node != null)
                {
                    Status status = node.GetValue();
                    if (status != Status.Success)//執行到失敗為止
                    {
                        // Called with the index of the child that stopped the run, before its
                        // status is returned, so subclasses can react.
                        OnFaliure(i);
                        return status;
                    }
                }
            }

            return Status.Success;
        }

        protected virtual void OnFaliure(int idx)
        {

        }
    }
}
