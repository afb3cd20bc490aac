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
            int money = player.Data[CharacterProperty.Money].Value;
            int next = SetFlagAction.Apply(method, money, value);
            if (next < 0)
                return Status.Failure;
            player.AddProperty(CharacterProperty.Money, next - money, true);
            return Status.Success;
        }
    }
}
