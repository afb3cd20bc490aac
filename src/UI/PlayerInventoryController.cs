/*
 * Controllers for the player's inventory. The base controller turns a click on a filtered cell
 * into an equip, a confirmation dialog, a weapon-slot overlay or a game event, depending on the
 * item's parent category. The two book controllers rebuild the filtered list so that an empty cell
 * comes first, then the equipped book, then the current NeiGong item. ClickCell stores the picked
 * item in the shared inventoryEx field, and UseItem and the dialog and event callbacks read it and
 * later clear it. currentCharacter must be set before any click, because the weapon, book and use
 * paths dereference it.
 */
using Fenratro.Data;
using Fenratro.Events;
using Fenratro.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fenratro.UI
{
    public class PlayerInventoryController : TypeInventoryController
    {
        /// <summary>
        /// Invoked by CompareEquip with the hovered cell's transform, the hovered item and the item
        /// currently held in inventoryEx.
        /// </summary>
        public Action<RectTransform, InventoryEx, InventoryEx> ShowCompare;

        public Action HideCompare;

        /// <summary>
        /// Receives the two weapon slots and the items the character has in them, in the same
        /// order, when a weapon cell is clicked.
        /// </summary>
        public Action<EquipType[], InventoryEx[]> OpenOverlay;

        public Action AfterUseItem;

        public Action<Sprite> CreateDragImaeg;

        public Action DragImaeg;

        /// <summary>
        /// The item picked by the last click. UseItem sends it as the equip target. It returns to
        /// null when a dialog is declined, when the equip callback runs, or when CancelItem is
        /// called.
        /// </summary>
        protected InventoryEx inventoryEx;

        protected ICharacter currentCharacter;

        protected StringTableController stringTableController;

        public PlayerInventoryController(Inventory model, params IView<Inventory>[] view) : base(model, view)
        {
            stringTableController = new StringTableController();
            // Seven parent categories for the player bag; the book controllers replace this with
            // Book alone.
            InventoryTypeArray = new InventoryType[] { InventoryType.Weapon, InventoryType.Armor, InventoryType.Book, InventoryType.Food, InventoryType.Medicine, InventoryType.Material, InventoryType.Poison };
        }

        public void OnCharacterChange(ICharacter character)
        {
            this.currentCharacter = character;
        }

        public void CancelItem()
        {
            this.inventoryEx = null;
        }

        public override void ClickCell(int index)
        {
            this.HideTip?.Invoke();

            InventoryEx itemEx = this.filterInventory[index];
            if (itemEx is null)
            {
                return;
            }

            this.inventoryEx = itemEx;
            InventoryType type = this.inventoryEx.Item.Type;
            // Type codes keep the parent category in the hundreds, so integer division by 100 maps
            // a sub-type to its parent, for example 305 becomes 3, and the switch compares that
            // against the parent enum values.
            InventoryType parentType = (InventoryType)((int)type / 100);
            switch (parentType)
            {
                case InventoryType.Weapon:
                    // Weapons are not equipped here. The overlay is shown both weapon slots, and
                    // inventoryEx stays set so a later UseItem call with the chosen slot can equip
                    // it.
                    this.OpenOverlay?.Invoke(
                        new EquipType[] { EquipType.MajorWeapon, EquipType.MinorWeapon },
                        new InventoryEx[]
                        {
                            this.currentCharacter.Equip[EquipType.MajorWeapon],
                            this.currentCharacter.Equip[EquipType.MinorWeapon]
                        }
                        );
                    break;

                case InventoryType.Armor:
                    EquipType armorType = EquipType.Cloth;
                    // Jewelry and Fashion sub-types go to their own slots; every other armor
                    // sub-type goes to Cloth.
                    if (type == InventoryType.Jewelry_Armor)
                        armorType = EquipType.Jewelry;
                    else if (type == InventoryType.Fashion_Armor)
                        armorType = EquipType.Fashion;
                    else
                        armorType = EquipType.Cloth;
                    this.UseItem(armorType);
                    break;
                case InventoryType.Book:
                    // The table entry is used as a format string whose placeholder receives the
                    // item name. Confirming equips into the Book slot; declining drops the
                    // selection.
                    string msg = string.Format(this.stringTableController.GetValue("InventoryDialogText2"), this.inventoryEx.Item.Name);
                    Action<bool> onResult = (bool confirm) =>
                    {
                        if (confirm)
                        {
                            this.UseItem(EquipType.Book);
                        }
                        else
                        {
                            this.inventoryEx = null;
                        }
                    };
                    Game.UI.ShowDialog(string.Empty, msg, onResult);
                    break;

                case InventoryType.Food:
                case InventoryType.Medicine:
                    // Items whose use time is Battle or None can't be used from here, so the click
                    // returns with no dialog and inventoryEx stays set. Items that aren't
                    // NormalInventoryItem skip this check.
                    if (this.inventoryEx.Item is NormalInventoryItem normalInventoryItem)
                    {
                        if (normalInventoryItem.UseTIme == InventoryUseTime.Battle || normalInventoryItem.UseTIme == InventoryUseTime.None)
                        {
                            return;
                        }
                    }

                    // Unlike the book text, this message is built by concatenation, so the table
                    // entry acts as a prefix placed before the name.
                    string useMsg = this.stringTableController.GetValue("InventoryDialogText") + this.inventoryEx.Item.Name;
                    Action<bool> onUseResult = (bool confirm) =>
                    {
                        if (confirm)
                        {
                            // On confirm, the use is handed to the event system with the item and
                            // the character; inventoryEx is not cleared in this branch.
                            NormalEventArgs normalEvArgs = new NormalEventArgs()
                            {
                                ItemEx = this.inventoryEx,
                                Character = this.currentCharacter
                            };
                            Game.Event.Send(normalEvArgs);
                        }
                        else
                        {
                            this.inventoryEx = null;
                        }
                    };
                    Game.UI.ShowDialog(string.Empty, useMsg, onUseResult);
                    break;

                // Material, Poison and any other parent category send the generic event at once,
                // with no dialog.
                default:
                    NormalEventArgs evArgs = new NormalEventArgs()
                    {
                        ItemEx = this.inventoryEx,
                        Character = this.currentCharacter
                    };
                    Game.Event.Send(evArgs);
                    break;
            }
        }

        /// <summary>
        /// Returns false only when a book limited to certain character ids is used by another
        /// character. In that case a warning dialog is shown and no event is sent. Otherwise an
        /// EquipEventArgs is sent, and its callback closes the overlay and clears the selection.
        /// </summary>
        public bool UseItem(EquipType equipType)
        {
            this.HideTip?.Invoke();
            this.HideCompare?.Invoke();

            bool verificationPass = true;

            if (equipType == EquipType.Book)
            {
                if (this.inventoryEx?.Item is SkillTreeItem skillItem)
                {
                    // When the restriction list has no data the check is skipped, so any character
                    // may use the book.
                    if(skillItem.CharacterOnlyList.HasData() && skillItem.CharacterOnlyList.Exists((string id) => id == currentCharacter.Id)== false)
                    {
                        var tip98 = Game.Data.Get<StringTableItem>("InventoryTip98").StringValue;
                        // The warning dialog is only informational; its result is ignored.
                        Action<bool> onResult = (bool confirm) =>
                        {
                            return;
                        };
                        // tip98 is read before the timer starts, so the delayed lambda shows the
                        // text fetched at check time, 0.1 seconds later.
                        new Fenratro.Utility.Timer(0.1f,()=>Game.UI.ShowDialog(string.Empty, tip98, onResult,true)).Start();
                        verificationPass = false;
                    }
                }
            }

            // NormalInventoryItem selections are cleared before the event is built, so for those
            // items the equip event carries a null ItemEx.
            if ((this.inventoryEx != null) && (this.inventoryEx.Item is NormalInventoryItem))
            {
                this.inventoryEx = null;
            }

            if (verificationPass)
            {
                // The callback runs whenever the event's handler invokes it. It closes UIOverlay
                // if one is open and drops the selection.
                EquipEventArgs equipEvArgs = new EquipEventArgs()
                {
                    ItemEx = this.inventoryEx,
                    Character = this.currentCharacter,
                    Type = equipType,
                    CallBack = () =>
                    {
                        Game.UI.Get<UIOverlay>()?.Close();
                        this.inventoryEx = null;
                    }
                };
                Game.Event.Send(equipEvArgs);
            }
            return verificationPass;
        }

        /// <summary>
        /// Sorts the non-null entries by ItemId, then by numeric level, and rebuilds both
        /// filterInventory and Model in that order. For example, entries [A(id "a", level 2), null,
        /// B(id "a", level 1)] become [B, A] followed by padding.
        /// </summary>
        public virtual void DoOrder()
        {
            var filter =
                this
                .filterInventory
                .Where(item => item != null)
                .OrderBy(item => item.ItemId)
                .ThenBy(item => (int)item.Item.Level)
                .ToList();

            // Clearing is only possible because ToList has already taken a snapshot; enumerating
            // the live query after Clear would yield nothing.
            this.filterInventory.Clear();
            foreach (InventoryEx item in filter)
            {
                this.filterInventory.Add(item, item.Count);
                Logger.Log(item.Item.Id);
            }

            // Pads the list with null cells, using the page and line sizes. Both delegates are
            // invoked with no null check, so they must be assigned before DoOrder runs.
            this.filterInventory.SupplementNull(this.OnePageCount.Invoke(), this.OneLineCount.Invoke());
            this.UpdateView?.Invoke(this.filterInventory.Count);

            var modelFilter =
                this
                .Model
                .Where(itemEx => itemEx != null)
                .OrderBy(itemEx => itemEx.ItemId)
                .ThenBy(itemEx => (int)itemEx.Item.Level)
                .ToList();
            // The same snapshot-then-clear order applies to the model.
            this.Model.Clear();
            foreach (var item in modelFilter)
            {
                this.Model.Add(item, item.Count);
            }
        }

        public void CompareEquip(RectTransform transform, InventoryEx itemEx)
        {
            ShowCompare?.Invoke(transform, itemEx, inventoryEx);
        }
    }

    /// <summary>
    /// Shows only books, for a character fixed at construction, split into tabs of book sub-types.
    /// Index 0 of the filtered list is always a null cell; clicking it sends an equip event with no
    /// item.
    /// </summary>
    public class SkillBookInventoryController : PlayerInventoryController
    {
        /// <summary>
        /// A copy of filterInventory taken on the first FilterOrder call. Every later filter starts
        /// from this copy, not from the current filterInventory.
        /// </summary>
        private FilterInventory originalFilterInventory;
        /// <summary>
        /// One flag per type code; true means the current tab shows that book sub-type.
        /// </summary>
        private EnumArray<InventoryType, bool> filterType;
        public Action<SkillTreeItem> UpdateSkillTree;

        public SkillBookInventoryController(Inventory model, Character character, params IView<Inventory>[] view) : base(model, view)
        {
            this.InventoryTypeArray = new InventoryType[]
            {
                InventoryType.Book
            };

            this.filterType = new EnumArray<InventoryType, bool>();
            this.currentCharacter = character;
            // Starts on tab 0, but no flag is set until OnTabChange runs.
            this.currentType = 0;
        }

        /// <summary>
        /// Returns 0 for any type whose hundreds part equals Book, and -1 for everything else.
        /// </summary>
        protected override int MatchNewType(InventoryItem item)
        {
            if((int)item.Type / 100 != (int)InventoryType.Book)
            {
                return -1;
            }

            return 0;
        }

        public void OnTabChange(int type)
        {
            this.currentType = type;
            // All flags are reset first, so only the new tab's types remain true.
            if (filterType != null)
            {
                foreach (var a in filterType)
                {
                    filterType[a.Key] = false;
                }
            }
            // A tab outside 0–7 leaves every flag false, so FilterOrder shows only the leading
            // empty cell plus padding.
            switch (this.currentType)
            {
                case 0:
                    filterType[InventoryType.Fight_Book] = true;
                    break;

                case 1:
                    filterType[InventoryType.Sword_Book] = true;
                    break;

                case 2:
                    filterType[InventoryType.Blade_Book] = true;
                    break;

                case 3:
                    filterType[InventoryType.Spear_Book] = true;
                    break;

                case 4:
                    filterType[InventoryType.Arrow_Book] = true;
                    break;

                case 5:
                    filterType[InventoryType.Short_Book] = true;
                    break;

                case 6:
                    filterType[InventoryType.Neigong_Book] = true;
                    break;

                case 7:
                    // Flags every type code from Qinggong_Book up to 318 inclusive, one step at a
                    // time. If Qinggong_Book's value is above 318, no flag is set.
                    var allType = InventoryType.Qinggong_Book;
                    while((int)allType <= 318)
                    {
                        filterType[allType] = true;
                        allType = allType + 1;
                    }
                    
                    break;
            }

            this.FilterOrder();
        }

        public override void ClickCell(int index)
        {
            InventoryEx itemEx = this.filterInventory[index];

            // Index 0 is the leading empty cell. The selection is cleared so the equip event
            // carries no item, and the skill tree is told null.
            if (index == 0)
            {
                this.inventoryEx = null;
                this.UseItem(EquipType.Book);
                this.UpdateSkillTree?.Invoke(null);
            }
            else
            {
                if (itemEx is null)
                {
                    return;
                }

                this.inventoryEx = itemEx;

                // The skill tree is updated only when UseItem passed the character check; the tree
                // item is looked up by the book's ItemId.
                if (UseItem(EquipType.Book))
                {
                    var item = Game.Data.Get<SkillTreeItem>(itemEx.ItemId);
                    this.UpdateSkillTree?.Invoke(item);
                }

            }
        }

        public override void UpdateCell(UIScrollCellBase cell, int index)
        {
            // Falls back to the player when currentCharacter is not a Character.
            var characterEx = currentCharacter as Character ?? Game.PlayData.Player;

            Sprite sprite = null;
            string name = string.Empty;
            bool isNew = false;
            bool isNeiGongEquip = false;
            bool isEquip = false;
            bool isExpert = false;

            if (filterInventory[index] != null)
            {
                sprite = this.GetItemSprite(index);
                name = filterInventory[index].Item.Name;
                isNew = filterInventory[index].IsNew;

                isEquip = characterEx.Equip[EquipType.Book]?.ItemId == filterInventory[index].ItemId;
                isNeiGongEquip = characterEx.CurrentNeiGongID == filterInventory[index].ItemId;
                // The ContainsKey guard keeps the SkillTree indexer from being hit for a book
                // whose skill hasn't been learned.
                if(characterEx.SkillTree.LearnedSkill.ContainsKey(filterInventory[index].ItemId))
                { 
                    isExpert = characterEx.SkillTree[filterInventory[index].ItemId].IsExpert;
                }
            }
            else if (index == 0)
            {
                // Only the leading empty cell gets this sprite and text; padding cells stay blank.
                sprite = Game.Resource.Load<Sprite>("UI/Sprite/SkillTree/Img_UnEquipBook.png");
                name = Game.Data.Get<StringTableItem>("UISkillRemovebook")?.StringValue;
            }

            // The position of each value is what SetCellView receives, so reordering here requires
            // the cell to change as well.
            object[] args = {
                sprite,
                name,
                isNew,
                isEquip,
                isNeiGongEquip,
                isExpert
            };
            cell.SetCellView(args);
        }

        /// <summary>
        /// Output order is: a null at index 0, the equipped book, the current NeiGong item, then
        /// the other matching items in snapshot order, then padding. For example, a snapshot
        /// [X(equipped), Y, Z(NeiGong)] with all three matching gives [null, X, Z, Y, padding…].
        /// </summary>
        public void FilterOrder()
        {
            if (this.originalFilterInventory is null)
            {
                this.originalFilterInventory = new FilterInventory();
                this.originalFilterInventory.AddRange(this.filterInventory);
            }

            // An empty snapshot returns early, leaving filterInventory and the view as they were.
            if (!this.originalFilterInventory.HasData())
            {
                return;
            }

            List<InventoryEx> temp = new List<InventoryEx>();
            InventoryEx exs = null;
            InventoryEx ins = null;
            foreach (InventoryEx item in this.originalFilterInventory)
            {
                // Skips padding nulls, entries with no Item, and types whose flag is missing or
                // false.
                if (item is null || item.Item is null || this.filterType.ContainsKey(item.Item.Type) == false || this.filterType[item.Item.Type] == false)
                {
                    continue;
                }

                
                // Only one equipped entry and one NeiGong entry are kept; if several entries share
                // the id, the last one seen wins and the rest are dropped.
                if (currentCharacter.Equip[EquipType.Book] != null && item.ItemId == currentCharacter.Equip[EquipType.Book].ItemId)
                {
                    exs = item;
                    continue;
                }
                if (item.ItemId == currentCharacter.CurrentNeiGong?.Id)
                {
                    ins = item;
                    continue;
                }

                temp.Add(item);
            }

            filterInventory.Clear();

            if (exs != null)
            {
                // The equipped and NeiGong entries are re-added with a count of 1, not their
                // stored count.
                filterInventory.Add(exs, 1);
            }

            if (ins != null)
            {
                filterInventory.Add(ins, 1);
            }

            if (temp.HasData())
            {
                filterInventory.AddRange(temp);
            }

            // The null is inserted after all the adds, so index 0 is always the empty cell that
            // ClickCell and UpdateCell treat specially.
            filterInventory.Insert(0, null);

            this.filterInventory.SupplementNull(this.OnePageCount.Invoke(), this.OneLineCount.Invoke());

            this.UpdateView?.Invoke(this.filterInventory.Count);
        }
    }

    /// <summary>
    /// Like SkillBookInventoryController, but the caller passes the type flags, and the equipped
    /// book is tracked in equipSkillBook, which GetEquipBook reads from the character during
    /// DoOrder.
    /// </summary>
    public class BookInventoryController : PlayerInventoryController
    {
        /// <summary>
        /// Set only by GetEquipBook, and it keeps its previous value when that method returns
        /// early. Until DoOrder has run it is null, so FilterOrder won't move the equipped book
        /// forward.
        /// </summary>
        private InventoryEx equipSkillBook;
        private FilterInventory originalFilterInventory;
        public Action<SkillTreeItem> UpdateSkillTree;

        public InventoryEx EquipSkillBook
        {
            get
            {
                return this.equipSkillBook;
            }
        }


        public BookInventoryController(Inventory model, params IView<Inventory>[] view) : base(model, view)
        {
            // The constructor doesn't set currentCharacter; DoOrder falls back to the player.
            this.currentType = 0;
            this.InventoryTypeArray = new InventoryType[]
            {
                InventoryType.Book
            };
        }

        public override void ClickCell(int index)
        {
            InventoryEx itemEx = this.filterInventory[index];

            if (index == 0)
            {
                this.inventoryEx = null;
                this.UseItem(EquipType.Book);
                this.UpdateSkillTree?.Invoke(null);
            }
            else
            {
                if (itemEx is null)
                {
                    return;
                }

                this.inventoryEx = itemEx;

                if(this.UseItem(EquipType.Book))
                {
                    var item = Game.Data.Get<SkillTreeItem>(itemEx.ItemId);
                    this.UpdateSkillTree?.Invoke(item);
                }

            }
        }

        /// <summary>
        /// Builds the same order as SkillBookInventoryController.FilterOrder, using the caller's
        /// flags. It reads currentCharacter.CurrentNeiGong, so currentCharacter must already be set
        /// by OnCharacterChange or by an earlier DoOrder.
        /// </summary>
        public void FilterOrder(EnumArray<InventoryType, bool> filterList)
        {
            if (this.originalFilterInventory is null)
            {
                this.originalFilterInventory = new FilterInventory();
                this.originalFilterInventory.AddRange(this.filterInventory);
            }

            if (!this.originalFilterInventory.HasData())
            {
                return;
            }

            List<InventoryEx> temp = new List<InventoryEx>();
            InventoryEx exs = null;
            InventoryEx ins = null;
            foreach (InventoryEx item in this.originalFilterInventory)
            {
                if (item is null || item.Item is null || filterList.ContainsKey(item.Item.Type) == false || filterList[item.Item.Type] == false)
                {
                    continue;
                }

                // Matching is by ItemId, so the entry found here may be a different instance from
                // equipSkillBook.
                if (this.equipSkillBook != null && item.ItemId == this.equipSkillBook.ItemId)
                {
                    exs = item;
                    continue;
                }
                if (item.ItemId == currentCharacter.CurrentNeiGong?.Id)
                {
                    ins = item;
                    continue;
                }

                temp.Add(item);
            }

            this.filterInventory.Clear();

            if (exs != null)
            {
                this.filterInventory.Add(exs, 1);
            }

            if (ins != null)
            {
                this.filterInventory.Add(ins, 1);
            }

            if (temp.HasData())
            {
                this.filterInventory.AddRange(temp);
            }

            this.filterInventory.Insert(0, null);

            this.filterInventory.SupplementNull(this.OnePageCount.Invoke(), this.OneLineCount.Invoke());

            this.UpdateView?.Invoke(this.filterInventory.Count);
        }

        protected override int MatchNewType(InventoryItem item)
        {
            if ((int)item.Type / 100 != (int)InventoryType.Book)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Same as the skill-book cell, but without the expert flag, so the cell receives five
        /// values.
        /// </summary>
        public override void UpdateCell(UIScrollCellBase cell, int index)
        {
            var characterEx = currentCharacter as Character ?? Game.PlayData.Player;

            Sprite sprite = null;
            string name = string.Empty;
            bool isNew = false;
            bool isNeiGongEquip = false;
            bool isEquip = false;

            if (filterInventory[index] != null)
            {
                sprite = GetItemSprite(index);
                name = filterInventory[index].Item.Name;
                isNew = filterInventory[index].IsNew;

                isEquip = characterEx.Equip[EquipType.Book]?.ItemId == filterInventory[index].ItemId;
                isNeiGongEquip = characterEx.CurrentNeiGongID == filterInventory[index].ItemId;
            }
            else if (index == 0)
            {
                sprite = Game.Resource.Load<Sprite>("UI/Sprite/SkillTree/Img_UnEquipBook.png");
                name = Game.Data.Get<StringTableItem>("UISkillRemovebook")?.StringValue;
            }

            object[] args = {
                sprite,
                name,
                isNew,
                isEquip,
                isNeiGongEquip
            };
            cell.SetCellView(args);
        }

        /// <summary>
        /// Ensures a character, reads the equipped book, then rebuilds the list as a null, the
        /// equipped book, the NeiGong item and the rest with their counts, followed by padding.
        /// </summary>
        public override void DoOrder()
        {
            this.currentCharacter = this.currentCharacter ?? Game.PlayData.Player;
            this.GetEquipBook();

            List<InventoryEx> temp = new List<InventoryEx>();
            InventoryEx ins = null;
            foreach (InventoryEx item in filterInventory)
            {
                if (item is null)
                {
                    // The scan stops at the first null rather than skipping it, so nothing after a
                    // null entry, including any after a leading null, is carried over.
                    break;
                }

                if (this.equipSkillBook != null && item.ItemId == this.equipSkillBook.ItemId)
                {
                    // The list's copy of the equipped book is dropped, and equipSkillBook itself
                    // is added later with a count of 1.
                    continue;
                }

                if (this.currentCharacter.CurrentNeiGong != null && item.ItemId == currentCharacter.CurrentNeiGong.Id)
                {
                    ins = item;
                    continue;
                }

                temp.Add(item);
            }

            this.filterInventory.Clear();
            if (this.equipSkillBook != null)
            {
                this.filterInventory.Add(this.equipSkillBook, 1);
            }

            if (ins != null)
            {
                this.filterInventory.Add(ins, 1);
            }

            if (temp.Count > 0)
            {
                foreach (InventoryEx item in temp)
                {
                    this.filterInventory.Add(item, item.Count);
                }
            }

            this.filterInventory.Insert(0, null);

            this.filterInventory.SupplementNull(this.OnePageCount.Invoke(), this.OneLineCount.Invoke());

            this.UpdateView?.Invoke(this.filterInventory.Count);
        }

        private void GetEquipBook()
        {
            // The result of the cast is dereferenced with no check.
            Character characterEx = this.currentCharacter as Character;

            // With no current skill tree id, the method returns before reading the Book slot.
            if (characterEx.SkillTree.CurrentSkillTreeId.IsNullOrEmpty())
            {
                return;
            }

            equipSkillBook = characterEx.Equip[EquipType.Book];

            if (this.equipSkillBook == null)
            {
                return;
            }

            // The equipped book is added back into Model with a count of 1 each time DoOrder runs
            // and a book is equipped.
            this.Model.Add(equipSkillBook, 1);
        }
    }
}
