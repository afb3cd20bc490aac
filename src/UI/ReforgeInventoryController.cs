/*
 * Item picker for reforging, built on the player inventory and limited to the weapon tab.
 * MatchNewType returns 0 only for items whose parent category is Weapon and whose level is
 * Special, and -1 for all others. Clicking a cell that holds an item passes it to SetItemImage and
 * closes the picker.
 */
using System;
using Fenratro.Data;
using UnityEngine;

namespace Fenratro.UI
{
    public class ReforgeInventoryController : PlayerInventoryController
    {
        public Action<InventoryEx> SetItemImage;
        public Action Close;

        public ReforgeInventoryController(Inventory model, params IView<Inventory>[] view) : base(model, view)
        {
            currentType = 0;
            InventoryTypeArray = new InventoryType[] {
                InventoryType.Weapon
            };
        }

        override protected int MatchNewType(InventoryItem item)
        {
            // The parent category is the type divided by 100, compared with the Weapon value.
            if ((int)item.Type / 100 == (int)InventoryType.Weapon)
            {
                if (item.Level == InventoryLevel.Special)
                {
                    return 0;
                }
            }
            return -1;
        }

        public override void ClickCell(int index)
        {
            HideTip?.Invoke();
            var item = filterInventory[index];
            // Padding cells and cells without item data are both ignored.
            if (item == null || item.Item == null)
            {
                return;
            }
            SetItemImage?.Invoke(item);
            Close?.Invoke();
        }
    }
}
