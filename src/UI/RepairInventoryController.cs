/*
 * Drives a repair screen that lists weapon and armor items, lets the player toggle damaged ones
 * into a selection or repair everything, and charges money to restore durability to its maximum.
 * DoOrder first adds equipment worn by teammates into the model and the list, then orders the list
 * as worn items, then old items, then new items, each by durability descending, and pads it with
 * null cells. Clicks keep a selection keyed by list index, reprice it and push totals, text color
 * and button visibility out through the Action callbacks. A repair writes max durability into the
 * teammate's equip slot or the player inventory, and into the model, subtracts money and raises
 * blacksmith area friendliness. IniMoney must run before any pricing, because haveMoey starts at 0
 * and every nonzero cost would otherwise count as unaffordable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenratro;
using Fenratro.Data;
using Fenratro.Flow;
using Fenratro.UI;
using UnityEngine;
using Logger = Fenratro.Logger;
using Fenratro.Audio;
using Fenratro.Utility;

namespace Fenratro.UI
{
    public class RepairInventoryController : PlayerInventoryController
    {
        /// <summary>
        /// Keys are positions in filterInventory at click time; values are the clicked items.
        /// </summary>
        private Dictionary<int, InventoryEx> SelectItems = new Dictionary<int, InventoryEx>();
        private int repairCost = 0;
        /// <summary>
        /// Player money cached by IniMoney, then lowered locally after each repair instead of being
        /// read again.
        /// </summary>
        private int haveMoey = 0;
        public Action<int> UpdateTotalCost;
        public Action<int> UpdateHaveMoney;
        public Action<Color> UpdateRepairCostColor;
        public Action<bool> ShowRepairSelectedButton;
        /// <summary>
        /// Cell last passed to SelectCell; ClickCell redraws it so its selected mark follows the
        /// toggle.
        /// </summary>
        UIScrollCellBase selectCell = null;
        /// <summary>
        /// Filled by GetWearingInventories; used to mark worn cells and to route repairs to a
        /// teammate's equip slot instead of the inventory.
        /// </summary>
        List<InventoryEx> wearingItems = new List<InventoryEx>();

        public RepairInventoryController(Inventory model, params IView<Inventory>[] view)
            : base(model, view)
        {
            // Tab 0 is the only tab, because InventoryTypeArray holds the single Weapon_Armor
            // entry.
            currentType = 0;

            InventoryTypeArray = new InventoryType[]
            {
                    InventoryType.Weapon_Armor,
            };
        }

        public void IniMoney()
        {
            repairCost = 0;
            // Cost starts at zero, so repairCost != 0 is false and the repair-selected button is
            // hidden.
            UpdateTotalCost(repairCost);
            ShowRepairSelectedButton?.Invoke(repairCost != 0);

            haveMoey = Game.PlayData.Player.Data[CharacterProperty.Money].Value;
            UpdateHaveMoney(haveMoey);
        }

        public override void SelectCell(UIScrollCellBase cell, int index)
        {
            base.SelectCell(cell, index);
            selectCell = cell;
        }

        public override void DeselectCell()
        {
            base.DeselectCell();
            selectCell = null;
        }

        public override void ClickCell(int index)
        {
            //消除提示
            HideTip?.Invoke();

            // Null entries are the padding cells added by SupplementNull and do nothing when
            // clicked.
            InventoryEx itemEx = filterInventory[index];

            if (itemEx == null)
                return;
            this.inventoryEx = itemEx;
            //滿耐久的物品不許選取
            if (inventoryEx.Durability >= inventoryEx.MaxDurability)
                return;

            //紀錄選取的物品
            if (SelectItems.ContainsKey(index))
            {
                SelectItems.Remove(index);
            }
            else
            {
                SelectItems.Add(index, inventoryEx);
            }

            // Reprices the whole selection, not just the clicked item, and updates the cost color
            // and the button.
            ComputeRepairCosts(SelectItems);

            if (selectCell != null)
            {
                UpdateCell(selectCell, index);
            }
        }

        public override void UpdateCell(UIScrollCellBase cell, int index)
        {
            var item = filterInventory[index];
            Sprite img = null;
            string name = string.Empty;
            bool isNew = false;
            bool isSelected = false;
            bool isWearing = false;
            bool hasDurabilityToFix = false;

            if (item != null)
            {
                img = GetItemSprite(index);
                name = item.Item.Name;
                isNew = item.IsNew;

                //被選取就標記
                isSelected = SelectItems.ContainsKey(index);

                //正裝備著
                isWearing = wearingItems.Exists(itemEx => itemEx.IsTheSame(item));

                //耐久未滿
                hasDurabilityToFix = item.Durability < item.MaxDurability;
            }

            // The order of these six values is what the cell's SetCellView reads.
            object[] args = new object[] { img, name, isNew, isSelected, isWearing, hasDurabilityToFix };

            cell.SetCellView(args);
        }

        // 修理選取的物品
        public void RepairSeletedItems()
        {
            if (SelectItems.Count <= 0)
                return;

            // Reprices from the selected items rather than trusting the stored total; this method
            // doesn't compare it with haveMoey, and the dictionary overload hides the button when
            // the cost exceeds money.
            repairCost = ComputeRepairCosts(SelectItems.Values.ToList());

            foreach (var selectItem in SelectItems)
            {
                ApplyRepair(selectItem.Value);
            }

            haveMoey = haveMoey - repairCost;
            new SetMoneyAction()
            {
                method = SetFlagAction.Method.Sub,
                value = repairCost
            }.GetValue();
            // Friendliness grows by 1% of the cost, rounded up: a cost of 250 gives 2.5, so 3, and
            // a cost of 1 still gives 1.
            Game.PlayData.AreaFriendly[Area.鐵匠舖] += Mathf.CeilToInt(repairCost * 0.01f);
            repairCost = 0;

            UpdateTotalCost(repairCost);
            UpdateHaveMoney(haveMoey);

            SelectItems.Clear();

            SoundEffect sound = new SoundEffect("RepairFinish");
            sound.PlayOnce();

            UpdateInventoryView("", 0, 0);

            UpdateView?.Invoke(filterInventory.Count);
        }

        //修理全部物品
        public void RepairAllItems()
        {
            string displayStr = string.Empty;

            Action<bool> clickEvent = null;
            // Candidates are every damaged, non-padding item in the list, whether selected or not.
            var repairItems = filterInventory.Where(item => item != null && item.Durability < item.MaxDurability);

            var repairItemList = repairItems.ToList();

            // With nothing damaged, dialog 3 is shown and clickEvent stays null, so the dialog
            // only informs.
            if (repairItemList.Count <= 0)
            {
                //物品耐久全滿
                displayStr = Game.Data.Get<StringTableItem>("UIRepairDialog3")?.StringValue;
            }
            else
            {
                //計算需好多錢
                repairCost = ComputeRepairCosts(repairItemList);

                // Too expensive: dialog 2 shows the cost and no repair action is attached.
                if (repairCost > haveMoey)
                {
                    displayStr = Game.Data.Get<StringTableItem>("UIRepairDialog2")?.StringValue;
                    displayStr = string.Format(displayStr, repairCost);
                }
                else
                {
                    displayStr = Game.Data.Get<StringTableItem>("UIRepairDialog1")?.StringValue;
                    displayStr = string.Format(displayStr, repairCost);

                    // The repair is deferred until the player confirms; it reads the repairCost
                    // field when it runs.
                    Action repairEvent = () =>
                    {
                        foreach (var item in repairItemList)
                        {
                            ApplyRepair(item);
                        }

                        haveMoey = haveMoey - repairCost;
                        new SetMoneyAction()
                        {
                            method = SetFlagAction.Method.Sub,
                            value = repairCost
                        }.GetValue();
                        Game.PlayData.AreaFriendly[Area.鐵匠舖] += Mathf.CeilToInt(repairCost * 0.01f);
                        repairCost = 0;

                        UpdateTotalCost(repairCost);
                        UpdateHaveMoney(haveMoey);

                        // The selection is cleared because every damaged item in it has just been
                        // repaired.
                        SelectItems.Clear();

                        SoundEffect sound = new SoundEffect("RepairFinish");
                        sound.PlayOnce();

                        UpdateInventoryView("", 0, 0);

                        UpdateView?.Invoke(filterInventory.Count);
                    };

                    //值得修理！問是否花費這麼多錢來修理？
                    clickEvent = confirm =>
                      {
                          if (confirm)
                          {
                              repairEvent?.Invoke();
                          }
                      };
                }
            }

            Game.UI.ShowDialog(string.Empty, displayStr, clickEvent, false);
        }

        private void ApplyRepair(InventoryEx itemEx)
        {
            //設定該物品的耐久為最大耐久
            int maxDurability = itemEx.MaxDurability;

            //若正裝備中，幫角色修改耐久
            if (wearingItems.Exists(x => x.IsTheSame(itemEx)))
            {
                //找出此物品屬於誰的裝備
                foreach (var character in Game.Teammates.GetAllData<CharacterData>())
                {
                    bool isFind = false;

                    foreach (var equip in character.Equip)
                    {
                        if (equip.Value != null && equip.Value.IsTheSame(itemEx))
                        {
                            // Looks the character up again by Id and writes max durability into
                            // the matching slot.
                            Game.Teammates.GetAllData<CharacterData>().Where(x => x.Id == character.Id).First().Equip[equip.Key].Durability = maxDurability;
                            isFind = true;
                            break;
                        }
                    }

                    if (isFind)
                        break;
                }
            }
            else
            {
                //走到這代表此物品是在倉庫中，找出該物品修改耐久
                foreach (var item in Game.PlayData.PlayerInventory)
                {
                    if (item != null && item.IsTheSame(itemEx))
                    {
                        Game.PlayData.PlayerInventory.Where(x => x.IsTheSame(itemEx)).First().Durability = maxDurability;
                        break;
                    }
                }
            }

            //真正要修改的物品
            Model.Find(x => x.IsTheSame(itemEx)).Durability = maxDurability;
        }

        protected override int MatchNewType(InventoryItem item)
        {
            // The parent category is the type value divided by 100, using integer division.
            int parentType = (int)item.Type / 100;
            if (parentType == (int)InventoryType.Weapon ||
               parentType == (int)InventoryType.Armor)
            {
                // Jewelry and fashion armor fall under the armor category but are kept off this
                // screen.
                if (item.Type == InventoryType.Jewelry_Armor || item.Type == InventoryType.Fashion_Armor)
                {
                    return -1;
                }
                // 0 matches currentType, the single tab set in the constructor; -1 matches no tab.
                return 0;
            }
            return -1;
        }

        private void ComputeRepairCosts(Dictionary<int, InventoryEx> dic)
        {
            var list = dic.Values.ToList();

            repairCost = ComputeRepairCosts(list);
            UpdateTotalCost?.Invoke(repairCost);

            // Red when the cost exceeds money, otherwise the RGB color (232, 193, 10); a cost
            // equal to haveMoey counts as affordable.
            Color color = repairCost > haveMoey ? Color.red : new Color(232f / 255f, 193f / 255f, 10f / 255f);
            bool canRepair = repairCost <= haveMoey;

            UpdateRepairCostColor?.Invoke(color);
            ShowRepairSelectedButton?.Invoke(canRepair);
        }

        private int ComputeRepairCosts(List<InventoryEx> list)
        {
            // Per-item costs are summed as floats and rounded once, so three items at 10.4 give
            // 31.2 and then 31, not 30.
            float cost = 0;
            foreach (var itemEx in list)
            {
                int price = itemEx.Item.SellPrice;
                int maxDurability = itemEx.MaxDurability;
                int durability = itemEx.Durability;
                float itemCost = GetFormulaValue(price, maxDurability, durability);
                itemCost = PriceOff(itemCost);

                cost += itemCost;
            }
            return Mathf.RoundToInt(cost);
        }

        protected float PriceOff(float value)
        {
            float price = value;
            //成就影響
            string title = GameConfig.AchievementTitle + "Area" + (int)Area.鐵匠舖 + "_80";
            // The 80% achievement is checked first; if both flags are set, only 0.8 applies, so
            // 100 becomes 80 and never 72.
            if (Game.Blackboard.GetEntry<int>(title) == 1)
            {
                price *= 0.8f;
            }
            else
            {
                title = GameConfig.AchievementTitle + "Area" + (int)Area.鐵匠舖 + "_90";
                if (Game.Blackboard.GetEntry<int>(title) == 1)
                {
                    price *= 0.9f;
                }
            }

            // Logs only when a discount actually changed the price.
            if (price != value)
            {
                Logger.Log("有打折喔：原價" + value + "  特價：" + price, Logger.LogLevel.MESSAGE);
            }
            return price;
        }

        public override void DoOrder()
        {
            // Worn items go into wearingItems and the model before the list is rebuilt.
            GetWearingInventories();
            //o的物品
            List<InventoryEx> hadItems = new List<InventoryEx>();
            //N的物品
            List<InventoryEx> isNewItems = new List<InventoryEx>();

            foreach (var item in filterInventory)
            {
                // Stops at the first null, which is treated as the start of the padding.
                if (item == null)
                    break;

                // Worn items are skipped here because they are added first, from wearingItems.
                if (wearingItems.Exists(itemEx => itemEx.IsTheSame(item)))
                {
                    //已穿戴
                    continue;
                }

                if (item.IsNew)
                {
                    //新物品
                    isNewItems.Add(item);
                }
                else
                {
                    //舊物品
                    hadItems.Add(item);
                }
            }
            // Rebuilds the list: worn items, then old items, then new items, each ordered by
            // durability descending.
            filterInventory.Clear();

            if (wearingItems.Count > 0)
                wearingItems.OrderByDescending(x => x.Durability).ForEach(item => this.filterInventory.Add(item, 1));
            if (hadItems.Count > 0)
                hadItems.OrderByDescending(x => x.Durability).ForEach(item => this.filterInventory.Add(item, 1));
            if (isNewItems.Count > 0)
                isNewItems.OrderByDescending(x => x.Durability).ForEach(item => this.filterInventory.Add(item, 1));

            // Pads the list with null cells according to OnePageCount and OneLineCount.
            filterInventory.SupplementNull(OnePageCount(), OneLineCount());

            UpdateView?.Invoke(filterInventory.Count);
        }

        private void GetWearingInventories()
        {
            var characters = Game.Teammates.GetAllData<CharacterData>();
            if (characters == null) return;

            foreach (var character in characters)
            {
                for (int i = 0; i < character.Equip.Count; i++)
                {
                    InventoryEx itemEx = character.Equip[i];
                    // Skips empty slots and any item whose type value is at or above
                    // Jewelry_Armor, which relies on the enum's numeric order.
                    if (itemEx == null || (int)itemEx.Item.Type >= (int)InventoryType.Jewelry_Armor)
                        continue;

                    // An item without an Id gets one built from a fresh inventory number.
                    if (itemEx.Id.IsNullOrEmpty())
                        itemEx.Id = "InvNo" + Game.PlayData.NewInvenotyNo();

                    // Marked not new so it won't be sorted into the new-item group.
                    itemEx.IsNew = false;
                    wearingItems.Add(itemEx);
                    // Added to the model so it shows in the list; RemoveEquipItems takes it back
                    // out.
                    this.Model.Add(itemEx, 1);
                }
            }
        }

        public void RemoveEquipItems()
        {
            // Removes one of each worn item from the model, but leaves wearingItems itself
            // unchanged.
            if (this.wearingItems.Count > 0)
            {
                foreach (var item in wearingItems)
                {
                    if (item == null)
                        continue;
                    Model.Remove(item, 1);
                }
            }
        }

        private float GetFormulaValue(
            int price,  // 賣價
            int maxDurability, // 總耐久度
            int durability // 目前耐久度
            )
        {
            // Per-item cost comes from the "fm_repair" formula, with price, maxDurability and
            // durability as its variables.
            var formulaItem = Game.Data.Get<FormulaItem>("fm_repair");

            float value = 0;
            if (formulaItem != null)
            {

                value = formulaItem.Evaluate(new Dictionary<string, int>(){
                { "price", price },
                { "maxDurability", maxDurability },
                { "durability", durability }});
                
            }
            // If the formula is missing, the item costs 0.
            return value;
        }

    }
}
