using Fenratro.Data;

namespace Fenratro.Flow
{
    /// <summary>Succeeds when the flag flagName on Game.Blackboard compares with value by op (GreaterThen is ≥, LessThen ≤).</summary>
    public class FlagCondition : IFlowNode
    {
        public string flagName;
        public Operator op;
        public int value;

        public Status GetValue()
        {
            int flag = Game.Blackboard.GetEntry<int>(flagName);
            bool ok = op == Operator.GreaterThen ? flag >= value
                : op == Operator.LessThen ? flag <= value
                : op == Operator.NotEqual ? flag != value
                : flag == value;
            return ok ? Status.Success : Status.Failure;
        }
    }
}
