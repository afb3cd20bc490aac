using Fenratro.Data;

namespace Fenratro.Flow
{
    /// <summary>Gives the NPC characterId one itemId back once the world time has passed time; registers itself on Game.Time.</summary>
    public class ReplenishAction : IFlowNode
    {
        public string characterId;
        public string itemId;
        public string tokenName;
        public (int d, int h) time;
        public string lastTime;

        public ReplenishAction()
        {
        }

        public ReplenishAction(string characterId, string itemId, string tokenName, (int d, int h) time, string lastTime)
        {
            this.characterId = characterId;
            this.itemId = itemId;
            this.tokenName = tokenName;
            this.time = time;
            this.lastTime = lastTime;
            Game.Time.Register(tokenName, this, time.d, time.h);
        }

        public Status GetValue()
        {
            Character npc = Game.PlayData.Character[characterId];
            if (npc?.Inventory == null)
                return Status.Failure;
            return InventoryAction.Change(npc.Inventory, itemId, 1, SetFlagAction.Method.Add);
        }
    }
}
