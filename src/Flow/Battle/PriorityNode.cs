/*
 * Runs children in order and returns the first status that is not Failure, skipping null children.
 * An empty list succeeds, and Failure is returned only when every child fails.
 */
namespace Fenratro.Flow.Battle
{
    [Description("流程控制/PriorityNode")]
    public class PriorityNode : CompositeNode
    {
        public override Status GetValue()
        {
            if(child == null || child.Count == 0)
            {
                return Status.Success;
            }

            for (int i = 0; i < child.Count; i++)
            {
                BattleNode node = child[i];
                if (node != null)
                {
                    Status status = node.GetValue();
                    if (status != Status.Failure)//到順位節點時會中斷
                        return status;
                }
            }

            return Status.Failure;//全部順位都失敗
        }
    }
}
