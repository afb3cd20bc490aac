using Fenratro.Data;

namespace Fenratro.Flow
{
    /// <summary>Changes the player's money by value; fails, changing nothing, when the money would go below 0.</summary>
    public class SetMoneyAction : IFlowNode
    {
        public SetFlagAction.Method method;
        public int value;

        public Status GetValue()
        {
            Character player = Game.PlayData.Player;
            Property money = player.Data[CharacterProperty.Money];
            int next = SetFlagAction.Apply(method, money.Value, value);
            if (next < 0)
                return Status.Failure;
            // money has no bonus: its base moves with it, as the shops write their money back to Base
            money.Base += next - money.Value;
            player.Data[CharacterProperty.Money] = money;
            return Status.Success;
        }
    }
}
