/*
 * Builds the player's inventory view for use during battle. Its filter and its click handler test
 * the same three item patterns, so only listed items can be clicked into a use event. Each click
 * first asks the optional UseItemCondition hook whether an item may be used right now, then raises
 * the matching event for the handler to act on.
 */
using System;

namespace Fenratro.UI
{
    public class BattleInventoryController : PlayerInventoryController
    {
        /// <summary>
        /// Defaults the model to the player's inventory through the second constructor, then
        /// narrows the shown categories to medicine and weapons.
        /// </summary>
        public BattleInventoryController(params IView<Data.Inventory>[] view) : this(Game.PlayData.PlayerInventory, view)
        {
            // 只顯示 消耗品、武器
            InventoryTypeArray = new Data.InventoryType[]
            {
                Data.InventoryType.Medicine,
                Data.InventoryType.Weapon,
            };
        }

        public BattleInventoryController(Data.Inventory model, params IView<Data.Inventory>[] view)
            : base(model, view)
        { }
        public event Action<Data.InventoryEx> UseDrug;
        public event Action<Data.InventoryEx> UseEquip;
        public event Action<Data.InventoryEx> UseNormalItem;
        public event Func<bool> UseItemCondition;

        /// <summary>
        /// Groups items by the hundreds of their type code, since integer division by 100 drops the
        /// last two digits; medicine-group types map to category 0, weapon-group types to 1, and
        /// anything else returns -1.
        /// </summary>
        protected override int MatchNewType(Data.InventoryItem item)
        {
            int result = 0;
            switch ((Data.InventoryType)((int)item.Type / 100))
            {
                case Data.InventoryType.Medicine:
                    result = 0;
                    break;
                case Data.InventoryType.Weapon:
                    result = 1;
                    break;
                default:
                    return -1;
            }
            return result;
        }

        /// <summary>
        /// An item is passed on to the base filter only if it is a drug, an equipment item whose
        /// type group is at or below Armor, or a normal item usable in battle or at any time; an
        /// empty slot or any other item is hidden.
        /// </summary>
        protected override bool Filter(Data.InventoryEx itemEx)
        {
            Data.InventoryItem item = itemEx.Item;

            if (item != null)
            {
                switch (item)
                {
                    case Data.NormalInventoryItem normal
                    when normal.Type == Data.InventoryType.Drug_Medicine:
                    case Data.EquipInventoryItem equip
                    when (int)equip.Type / 100 <= (int)Data.InventoryType.Armor:
                    case Data.NormalInventoryItem misc
                    when misc.UseTIme == Data.InventoryUseTime.Battle || misc.UseTIme == Data.InventoryUseTime.All:
                        return base.Filter(itemEx);
                }
            }

            return false;
        }

        public override void ClickCell(int index)
        {
            Data.InventoryEx itemEx = filterInventory[index];
            if (itemEx == null)
                return;

            // 是否符合執行使用道具條件
            bool condition = UseItemCondition != null ? UseItemCondition() : true;

            Data.InventoryItem item = itemEx.Item;

            if (item != null)
            {
                // Uses the same patterns as Filter, so every visible item reaches exactly one
                // event; the condition is only enforced on those branches, and an item matching
                // none of them does nothing.
                switch (item)
                {
                    case Data.NormalInventoryItem normal
                    when normal.Type == Data.InventoryType.Drug_Medicine:
                        if (!condition) return;
                        UseDrug?.Invoke(itemEx);
                        break;
                    case Data.EquipInventoryItem equip
                    when (int)equip.Type / 100 <= (int)Data.InventoryType.Armor:
                        if (!condition) return;
                        UseEquip?.Invoke(itemEx);
                        break;
                    case Data.NormalInventoryItem misc
                    when misc.UseTIme == Data.InventoryUseTime.Battle
                    || misc.UseTIme == Data.InventoryUseTime.All:
                        if (!condition) return;
                        UseNormalItem?.Invoke(itemEx);
                        break;
                }
            }
        }
    }
}
