using Fenratro.Data;

namespace Fenratro.Flow
{
    /// <summary>Brings the money of the NPC characterID back to the amount of its table row (a timed action of Game.Time).</summary>
    public class ReplenishMoneyAction : IFlowNode
    {
        public string characterID;
        public string tokenName;
        public (int d, int h) replenushTime;
        public string lastReplenishTime;

        public Status GetValue()
        {
            Character npc = Game.PlayData.Character[characterID];
            if (npc == null)
                return Status.Failure;
            Property money = npc.Data[CharacterProperty.Money];
            money.Base = Game.Data.Get<CharacterPropertyItem>(characterID)?.Property?[CharacterProperty.Money] ?? money.Base;
            npc.Data[CharacterProperty.Money] = money;
            return Status.Success;
        }
    }
}
