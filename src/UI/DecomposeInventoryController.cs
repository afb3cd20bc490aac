/*
 * Runs the salvage screen, where the player selects weapons and armor and breaks them down into
 * materials for a fee. Clicks toggle slots in SelectItems, and after each toggle the fee is
 * recomputed as a discounted, formula-based value of each item's sell price and pushed to the UI
 * through the action fields. IniMoney must run first so that haveMoey holds the player's money,
 * which the fee colour and the affordability check compare against. On confirmation,
 * DecomposeEvent removes the items, charges the fee, and adds the materials, then re-sorts the
 * list and clears the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.UI
{
    public class DecomposeInventoryController : PlayerInventoryController
    {

        // 重製金額
        private int decomposeCost = 0;

        /// <summary>
        /// Keys are positions in filterInventory, not item ids, so this selection only holds while
        /// the list order is unchanged; it is cleared after every salvage, before DoOrder re-sorts.
        /// </summary>
        private Dictionary<int, Data.InventoryEx> SelectItems = new Dictionary<int, Data.InventoryEx>();

        /// <summary>
        /// A local copy of the player's money, set in IniMoney and lowered by the fee after a
        /// salvage.
        /// </summary>
        private int haveMoey;

        public Action<int> RefreshCells;

        public Action<int> UpdateTotalCost;

        public Action<int> UpdateHaveMoney;

        public Action<Color> UpdateDecomposeCostColor;

        public Action<bool> ShowDecomposeSelectedButton;

        public Action<Dictionary<Data.InventoryEx, int>> ShowDecomposeResult;

        /// <summary>
        /// Every eligible item maps to category 0 in MatchNewType, which is why the current
        /// category starts at 0.
        /// </summary>
        public DecomposeInventoryController(Data.Inventory model, params IView<Data.Inventory>[] view) : base(model, view)
        {
            // 切成 武器防具
            currentType = 0;
            // 過濾只有 武器防具
            InventoryTypeArray = new Data.InventoryType[]
            {
                Data.InventoryType.Weapon_Armor,
            };
        }

        public void IniMoney()
        {
            decomposeCost = 0;
            UpdateTotalCost(decomposeCost);

            haveMoey = Game.PlayData.Player.Data[Data.CharacterProperty.Money].Value;

            UpdateHaveMoney(haveMoey);
        }

        /// <summary>
        /// Clicking a slot toggles it: a selected index is removed, an unselected one is added. The
        /// fee is recalculated, and the whole list is redrawn so the selection marks update.
        /// </summary>
        public override void ClickCell(int index)
        {
            HideTip?.Invoke();
            Data.InventoryEx item = filterInventory[index];
            if (item == null) { return; }
            // Set InventoryEx
            inventoryEx = item;
            // Save ItemId
            if (SelectItems.ContainsKey(index))
                SelectItems.Remove(index);
            else
                SelectItems.Add(index, inventoryEx);

            ComputeDecomposeCosts(SelectItems);

            UpdateView?.Invoke(filterInventory.Count);

        }

        public override void UpdateCell(UIScrollCellBase cell, int index)
        {
            Data.InventoryEx item = filterInventory[index];
            Sprite sprite = null;
            string itemName = string.Empty;
            bool isNew = false;
            bool select = false;

            if (item != null)
            {
                sprite = GetItemSprite(index);
                itemName = item.Item.Name;
                isNew = item.IsNew;
                select = SelectItems.ContainsKey(index);
            }

            cell.SetCellView(sprite, itemName, isNew, select);
        }

        /// <summary>
        /// The salvage only happens from the third dialog's confirm callback; an empty selection or
        /// a fee above the cached money shows a notice and stops. A fee equal to the money is
        /// allowed.
        /// </summary>
        public void DecomposeSeletedItems()
        {
            // 沒有物品給確認鍵
            if (SelectItems.Count <= 0)
            {
                string title = stringTableController.GetValue("UIDecompose3");
                string message = stringTableController.GetValue("UIDecomposeDialog3");
                Action<bool> onResult = (confirm) =>
                {
                };
                Game.UI.ShowDialog(title, message, onResult);
                return;
            }

            // 錢不夠
            if (haveMoey < decomposeCost)
            {
                string title = stringTableController.GetValue("UIDecompose3");
                string message = string.Format(stringTableController.GetValue("UIDecomposeDialog2"), decomposeCost);
                Action<bool> onResult = (confirm) =>
                {
                };
                Game.UI.ShowDialog(title, message, onResult);
                return;
            }

            // 確定要拆
            {
                string title = stringTableController.GetValue("UIDecompose3");
                string message = string.Format(stringTableController.GetValue("UIDecomposeDialog1"), decomposeCost);
                Action<bool> onResult = (confirm) =>
                {
                    if (confirm) { DecomposeEvent(); }
                };
                Game.UI.ShowDialog(title, message, onResult);
            }
        }

        /// <summary>
        /// Materials from all selected items are summed per material id before anything is added,
        /// so two items giving the same material produce one total.
        /// </summary>
        private void DecomposeEvent()
        {
            // 把物品分解成材料
            Dictionary<string, int> materialCounts = new Dictionary<string, int>();
            foreach (var item in SelectItems)
            {
                if (item.Value.ForgeMaterials.Count > 0)
                {
                    // 如果為鍛造裝備
                    foreach (var m in item.Value.ForgeMaterials)
                    {
                        if (!m.Key.IsNullOrEmpty())
                        {
                            // 將分解材料數減半
                            int count = m.Value / 2 + m.Value % 2;
                            if (!materialCounts.ContainsKey(m.Key)) { materialCounts.Add(m.Key, 0); }
                            materialCounts[m.Key] += count;
                        }
                    }
                    continue;
                }

                {
                    // 如果為mapEvent裝備
                    var eItem = item.Value.Item as Data.EquipInventoryItem;
                    // Such an item yields nothing but is still removed and charged for below,
                    // since the removal loop covers every selected entry.
                    if (eItem.BaseMaterials == null)
                    {
                        Logger.LogError($"{eItem.Id} : {eItem.Name}非鍛造出來的，也沒有定義拆解後的材料，請填表！");
                        continue;
                    }
                    // 如果裝備本來有定義拆解後的材料
                    if (eItem.BaseMaterials.Count > 0)
                    {
                        foreach (var baseM in eItem.BaseMaterials)
                        {
                            if (!baseM.Key.IsNullOrEmpty())
                            {
                                int baseCount = baseM.Value / 2 + baseM.Value % 2;
                                if (!materialCounts.ContainsKey(baseM.Key)) { materialCounts.Add(baseM.Key, 0); }
                                materialCounts[baseM.Key] += baseCount;
                            }
                        }
                    }
                }
            }

            // 移除被分解的裝備
            foreach (var item in SelectItems)
            {
                // Removes the whole stack count of each selected entry.
                Model.Remove(item.Value, item.Value.Count);
            }

            // 扣掉拆分失去的錢
            haveMoey -= decomposeCost;
            // The player's money is changed through the flow action as well, so the game state
            // matches the lowered haveMoey.
            new Flow.SetMoneyAction
            {
                method = Flow.SetFlagAction.Method.Sub,
                value = decomposeCost
            }.GetValue();

            // 送鐵匠舖友好度
            Game.PlayData.AreaFriendly[Data.Area.鐵匠舖] += Mathf.CeilToInt(decomposeCost * 0.01f);

            decomposeCost = 0;
            UpdateTotalCost.Invoke(decomposeCost);
            UpdateHaveMoney.Invoke(haveMoey);

            // 播放音效
            new Audio.SoundEffect("DecomposeFinish").PlayOnce();

            Dictionary<Data.InventoryEx, int> showDic = new Dictionary<Data.InventoryEx, int>();
            foreach (var item in materialCounts)
            {
                // Material ids with no matching item definition are skipped, so they are neither
                // added nor shown in the result.
                Data.InventoryItem inventoryItem = Game.Data.Get<Data.InventoryItem>(item.Key);
                if (inventoryItem != null)
                {
                    Data.InventoryEx itemEx = new Data.InventoryEx { ItemId = inventoryItem.Id };
                    Model.Add(itemEx, item.Value);

                    if (!showDic.ContainsKey(itemEx)) { showDic.Add(itemEx, 0); }
                    showDic[itemEx] = item.Value;
                }
            }

            ShowDecomposeResult?.Invoke(showDic);

            // 清掉已經分解的資料
            materialCounts.Clear();
            SelectItems.Clear();

            // 重新分類與排序身上道具，要不Null會跑前面僥倖保留下來
            DoOrder();

            // 根據物品更新列表
            for (int i = 0; i < filterInventory.Count; i++)
            {
                if (filterInventory[i] == null)
                {
                    RefreshCells?.Invoke(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Allows only the weapon and armor groups, minus jewelry and fashion armor, and maps all
        /// of them to the one category 0.
        /// </summary>
        protected override int MatchNewType(Data.InventoryItem item)
        {
            int type = (int)item.Type / 100;
            if (type == (int)Data.InventoryType.Weapon || type == (int)Data.InventoryType.Armor)
            {
                if (item.Type == Data.InventoryType.Jewelry_Armor || item.Type == Data.InventoryType.Fashion_Armor)
                {
                    return -1;
                }

                return 0;
            }
            return -1;
        }

        /// <summary>
        /// The fee turns red only when it is strictly greater than the cached money, matching the
        /// check in DecomposeSeletedItems; otherwise it uses a gold colour with RGB 232, 193, 10.
        /// </summary>
        private void ComputeDecomposeCosts(Dictionary<int, Data.InventoryEx> selectedItems)
        {
            List<Data.InventoryEx> list = selectedItems.Values.ToList();
            decomposeCost = ComputeDecomposeCosts(list);
            UpdateTotalCost?.Invoke(decomposeCost);

            if (decomposeCost > haveMoey)
            {
                UpdateDecomposeCostColor?.Invoke(Color.red);
            }
            else
            {
                UpdateDecomposeCostColor?.Invoke(new Color(232f / 255f, 193f / 255f, 10f / 255f));
            }

        }

        /// <summary>
        /// Values are summed as floats and rounded once at the end: two items worth 10.4 each give
        /// 20.8, so 21, where rounding each item first would give 20.
        /// </summary>
        private int ComputeDecomposeCosts(List<Data.InventoryEx> list)
        {
            float totalValue = 0;
            foreach (var item in list)
            {
                float value = GetFormulaValue(item.Item.SellPrice);

                value = PriceOff(value);

                totalValue += value;
            }

            return Mathf.RoundToInt(totalValue);
        }

        /// <summary>
        /// The two discounts do not stack: if the first blackboard flag is 1, the price is
        /// multiplied by 0.8 and the second flag is not checked; otherwise a second flag of 1 gives
        /// 0.9. A price of 100 becomes 80 or 90.
        /// </summary>
        protected float PriceOff(float value)
        {
            float result = value;
            string blackBoardKey = GameConfig.AchievementTitle + "Area101_80"; // 該區域空手
            if (Game.Blackboard.GetEntry<int>(blackBoardKey) == 1)
            {
                result *= 0.8f;
            }
            else
            {
                blackBoardKey = GameConfig.AchievementTitle + "Area101_90"; // 該區域空手 + 身穿X裝
                if (Game.Blackboard.GetEntry<int>(blackBoardKey) == 1)
                {
                    result *= 0.9f;
                }
            }

            if (result != value) Logger.Log($"有打折喔：原價{value}  特價：{result}");

            return result;
        }

        /// <summary>
        /// 新物品置頂，再來依裝備耐久度
        /// </summary>
        public override void DoOrder()
        {
            List<Data.InventoryEx> newEquipList = new List<Data.InventoryEx>();
            List<Data.InventoryEx> equipList = new List<Data.InventoryEx>();

            // Entries are collected only up to the first null, so anything placed after an empty
            // slot is not re-added.
            foreach (var item in filterInventory)
            {
                if (item == null) break;

                // 做分類
                if (item.IsNew == true)
                {
                    newEquipList.Add(item);
                }
                else
                {
                    equipList.Add(item);
                }
            }

            // 清除背包道具
            filterInventory.Clear();

            if (newEquipList.Count > 0)
            {
                // Within each group, items are ordered from highest to lowest durability, and each
                // is added as a single unit.
                newEquipList.OrderByDescending(x => x.Durability).ForEach(item => filterInventory.Add(item, 1));
            }

            if (equipList.Count > 0)
            {
                equipList.OrderByDescending(x => x.Durability).ForEach(item => filterInventory.Add(item, 1));
            }

            // 補null回去
            filterInventory.SupplementNull(OnePageCount(), OneLineCount());

            UpdateView?.Invoke(filterInventory.Count);
        }

        /// <summary>
        /// If the formula entry is missing, every price evaluates to 0 and the salvage costs
        /// nothing.
        /// </summary>
        private float GetFormulaValue(int price)
        {
            Data.FormulaItem formula = Game.Data.Get<Data.FormulaItem>("fm_decompose");

            float result = 0;
            if (formula != null)
            {
                result = formula.Evaluate(new Dictionary<string, int> { { "price", price } });
            }
            return result;
        }
    }
}
