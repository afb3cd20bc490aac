using System;
using System.Collections.Generic;
using System.Linq;

namespace Fenratro.Data
{
    /// <summary>
    /// A bag: stacks of InventoryEx. Add merges into a stack of the same item, except equipment, of which each
    /// piece is its own entry with an instance Id. Add and Remove tell ItemChanged (item id, old count, new count),
    /// through which the controllers refresh their views; the List's own Add/Remove/Clear tell nothing.
    /// </summary>
    public class Inventory : System.Collections.Generic.List<Fenratro.Data.InventoryEx>
    {
        static int localNo;

        public event Action<string, int, int> ItemChanged;

        public void Add(InventoryEx item, int count)
        {
            if (item == null || count <= 0)
                return;

            if (string.IsNullOrEmpty(item.Id) && item.Item is EquipInventoryItem)
            {
                int had = CheckCount(FindAll(x => x?.ItemId == item.ItemId));
                for (int i = 0; i < count; i++)
                {
                    InventoryEx piece = item.Clone(1);
                    piece.Id = NewId();
                    base.Add(piece);
                    ItemChanged?.Invoke(item.ItemId, had + i, had + i + 1);
                }
                return;
            }

            InventoryEx stack = FindStack(item);
            if (stack != null)
            {
                if (!string.IsNullOrEmpty(stack.Id))
                    return;
                int last = stack.Count;
                stack.Count += count;
                ItemChanged?.Invoke(stack.ItemId, last, stack.Count);
                return;
            }

            // a piece with an Id moves as itself; a stack is copied, as what is left of it may stay in another bag
            InventoryEx entry = string.IsNullOrEmpty(item.Id) ? item.Clone(count) : item;
            base.Add(entry);
            ItemChanged?.Invoke(entry.ItemId, 0, entry.Count);
        }

        /// <summary>Takes count items from the stack of item; a stack taken whole leaves the bag as it is.</summary>
        public void Remove(InventoryEx item, int count)
        {
            InventoryEx stack = FindStack(item);
            if (stack == null || count <= 0)
                return;

            int last = stack.Count;
            if (count >= stack.Count)
            {
                base.Remove(stack);
                ItemChanged?.Invoke(stack.ItemId, last, 0);
                return;
            }
            stack.Count -= count;
            ItemChanged?.Invoke(stack.ItemId, last, stack.Count);
        }

        public int CheckCount(List<InventoryEx> items)
        {
            return items?.Where(item => item != null).Sum(item => item.Count) ?? 0;
        }

        InventoryEx FindStack(InventoryEx item)
        {
            if (item == null)
                return null;
            return Find(x => ReferenceEquals(x, item)) ?? Find(x => x != null && x.IsTheSame(item));
        }

        static string NewId()
        {
            return "InvNo" + (Game.PlayData != null ? Game.PlayData.NewInvenotyNo() : --localNo);
        }
    }
}
