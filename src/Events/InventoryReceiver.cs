using Fenratro.Data;

namespace Fenratro.Events
{
    /// <summary>
    /// Receives what the bag sends. EquipEventArgs: the item leaves the player's bag for the character's slot, the
    /// piece that was there goes back to the bag, then the callback runs (a null item only takes the slot off).
    /// NormalEventArgs: unless it is used only in battle or not at all, one of the item is used up from the bag, its
    /// properties go to the character and its lasting effect starts.
    /// </summary>
    public static class InventoryReceiver
    {
        public static void Register(EventManager events)
        {
            events.Register<EquipEventArgs>(Equip);
            events.Register<NormalEventArgs>(Use);
        }

        static Inventory Bag => Game.PlayData?.PlayerInventory;

        static void Equip(EquipEventArgs e)
        {
            var slots = e.Character?.Equip;
            if (slots == null)
            {
                Logger.LogError("EquipEventArgs without a character");
                return;
            }

            InventoryEx old = slots[e.Type];
            InventoryEx piece = e.ItemEx;
            if (piece != null)
            {
                if (piece.Count > 1)
                    piece = piece.Clone(1);
                Bag?.Remove(e.ItemEx, 1);
                piece.IsNew = false;
            }
            slots[e.Type] = piece;
            if (old != null)
                Bag?.Add(old, 1);
            e.CallBack?.Invoke();
        }

        static void Use(NormalEventArgs e)
        {
            if (e.ItemEx == null || e.ItemEx.Item is NormalInventoryItem { UseTIme: InventoryUseTime.Battle or InventoryUseTime.None })
                return;
            Bag?.Remove(e.ItemEx, 1);

            if (e.ItemEx.Item is NormalInventoryItem item && e.Character is Character character)
            {
                character.PropertiesAdd(item.Property, true);
                Game.PlayData?.AddNormalBuffer(character, item.normalBuffer, false);
            }
        }
    }
}
