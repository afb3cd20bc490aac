using System;
using System.Linq;
using Fenratro.Data;

namespace Fenratro.Flow
{
    /// <summary>Changes how many of the item inventoryId the player holds; fails, changing nothing, when too few are held.</summary>
    public class InventoryAction : IFlowNode
    {
        public string inventoryId;
        public int count;
        public SetFlagAction.Method state;

        public Status GetValue()
        {
            return Change(Game.PlayData.PlayerInventory, inventoryId, count, state);
        }

        internal static Status Change(Inventory inventory, string itemId, int count, SetFlagAction.Method method)
        {
            var stacks = inventory.Where(i => i.ItemId == itemId).ToList();
            int have = stacks.Sum(i => i.Count);
            int next = SetFlagAction.Apply(method, have, count);
            if (next < 0)
                return Status.Failure;

            if (next > have)
                inventory.Add(new InventoryEx { ItemId = itemId }, next - have);
            for (int left = have - next, i = 0; left > 0; i++)
            {
                int n = Math.Min(left, stacks[i].Count);
                inventory.Remove(stacks[i], n);
                left -= n;
            }
            return Status.Success;
        }
    }
}
