/*
 * One side of a store trade. A click on a cell either warns that the NPC doesn't want the item,
 * opens a quantity overlay for a stack, or moves a single item at once. RemoveCell prices the
 * moved amount, passes it to ChangSelectMoney, removes it from Model, hands it to the other side
 * through AddItemToOpposite and refreshes the tip at the last clicked cell. Subclasses supply
 * Price, and ComputePrice scales a base price by the favorites multipliers through the "fm_store"
 * formula.
 */
using Fenratro.Data;
using Fenratro.Utility;
using System;
using UnityEngine;

namespace Fenratro.UI
{
    public abstract class StoreInventoryController : TypeInventoryController
    {
        public System.Action<int> OnMoneyChange;

        public System.Action<InventoryEx> OpenOverlay;

        public System.Action<InventoryEx, int> AddItemToOpposite;

        public System.Action<UIStore.TransactionType> ShowNpcWarning;

        /// <summary>
        /// Set by SelectCell and used by RemoveCell to place the refreshed tip.
        /// </summary>
        private RectTransform lastTransform;

        protected int clickIndex;

        private int money;

        public int Money
        {
            get
            {
                return this.money;
            }
            set
            {
                // Each assignment notifies OnMoneyChange, even when the value is unchanged.
                this.money = value;
                this.OnMoneyChange?.Invoke(this.money);
            }
        }

        /// <summary>
        /// Price multiplier per type. The parent category's entry is checked first, and the
        /// sub-type's entry is used when the parent's is 0 or less; a final 0 means the base price
        /// is kept.
        /// </summary>
        public EnumArray<InventoryType, int> favorites = new EnumArray<InventoryType, int>();

        protected bool isMoneyTransaction;

        public StoreInventoryController(Inventory model, params IView<Inventory>[] view) : base(model, view)
        {
        }

        public override void UpdateInventoryView(string id = "", int lastValue = 0, int value = 0)
        {
            base.UpdateInventoryView();
            this.OnMoneyChange?.Invoke(this.Money);
        }

        /// <summary>
        /// A count of 0 does nothing. Otherwise the total is Price times count, for example 30 × 3
        /// = 90. After the removal, the tip follows whatever now sits at clickIndex, and it is
        /// hidden if that cell is empty.
        /// </summary>
        public virtual void RemoveCell(InventoryEx itemEx, int count = 1)
        {
            if (count == 0)
            {
                return;
            }

            int price = this.Price(itemEx) * count;

            this.ChangSelectMoney(price);

            this.Model.Remove(itemEx, count);
            this.AddItemToOpposite?.Invoke(itemEx, count);

            InventoryEx showItemEx = this.filterInventory[this.clickIndex];
            if (showItemEx is null)
            {
                this.HideTip?.Invoke();
            }
            else
            {
                this.ShowTip?.Invoke(this.lastTransform, showItemEx);
            }
        }

        public virtual int Price(InventoryEx itemEx)
        {
            return 0;
        }

        public override void ClickCell(int index)
        {
            InventoryEx itemEx = this.filterInventory[index];
            if (itemEx is null)
            {
                return;
            }

            this.clickIndex = index;
            if (this.IsFavoriteItem(index) == false)
            {
                this.ShowNpcWarning?.Invoke(UIStore.TransactionType.StoreNpcDontWant);
                return;
            }

            // Stacks larger than one let the overlay choose the quantity; a single item is moved
            // at once with a count of 1.
            if (itemEx.Count > 1)
            {
                this.OpenOverlay?.Invoke(itemEx);
            }
            else
            {
                this.RemoveCell(itemEx);
            }
        }

        public override void SelectCell(UIScrollCellBase cell, int index)
        {
            base.SelectCell(cell, index);
            this.lastTransform = cell.GetComponent<RectTransform>();
        }

        /// <summary>
        /// For example, if the parent multiplier is 0 and the sub-type's is 2, the formula gets
        /// multiple 2. Durability is passed only for weapons and armor, and is 1 otherwise. Without
        /// the formula, value stays 0, then goes through PriceOff, and is floored to an int.
        /// </summary>
        protected int ComputePrice(InventoryEx itemEx, int price)
        {
            InventoryType parentType = (InventoryType)((int)itemEx.Item.Type / 100);
            int multiple = this.favorites[parentType];

            if (multiple <= 0)
            {
                multiple = this.favorites[itemEx.Item.Type];
            }

            if (multiple == 0)
            {
                return price;
            }

            FormulaItem formulaItem = Game.Data.Get<FormulaItem>("fm_store");
            float value = 0;
            int durability = 1;
            if (itemEx.Item.ParentType == InventoryType.Weapon || itemEx.Item.ParentType == InventoryType.Armor) durability = itemEx.Durability;
            if (formulaItem != null)
            {
                value =
                    formulaItem.Evaluate(
                        ("price", price),
                        ("multiple", multiple),
                        ("durability", durability));
            }
            value = PriceOff(value);

            return (int)Mathf.Floor(value);
        }

        /// <summary>
        /// Hook for subclasses to adjust the formula result; by default it returns the value
        /// unchanged.
        /// </summary>
        protected virtual float PriceOff(float value) { return value; }

        protected virtual void ChangSelectMoney(int value) { }
    }
}
