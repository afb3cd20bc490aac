/*
 * Drives the nickname picker for one character: it builds the list of titles that character may
 * use, feeds rows to a scrolling view, and tracks two selections. Current is the row whose details
 * are shown. Equipping is the title chosen to wear. GetNicknameList fills the list and marks the
 * title already worn, SelectCell and CellClick move Current and then Equipping, and Finalize
 * equips the choice and resets everything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.UI
{
    public class NicknameController
    {
        private List<Data.NicknameItem> nicknameList = new List<Data.NicknameItem>();
        private Data.Character Model;
        private ( UIScrollCellBase cell, Data.NicknameItem item ) Current;
        private ( UIScrollCellBase cell, Data.NicknameItem item ) Equipping;

        public Action<string> UpdateNameTitle;
        public Action<string> UpdateNickName;
        public Action<Data.NicknameItem> UpdateDetails;
        public Action<int> OnUpdateView;

        /// <summary>
        /// A null character means the picker works on the player.
        /// </summary>
        public NicknameController(Data.Character character)
        {

            if (character == null)
            {
                this.Model = Game.PlayData.Player;
            }
            else
            {
                this.Model = character;
            }
        }

        /// <summary>
        /// Titles are appended without clearing the list first; only Finalize empties it, so this
        /// should run once per opening.
        /// </summary>
        public void GetNicknameList()
        {
            foreach (var nicknameId in Game.PlayData.AvailableNicknames)
            {
                var nicknameItem = Game.Data.Get<Data.NicknameItem>(nicknameId);

                if (nicknameItem != null)
                {
                    bool isAvailableFor = false;
                    // A title with no restriction list is open to everyone; otherwise the
                    // character's id must match one entry, ignoring case.
                    if (nicknameItem.OnlyAvailableFor == null || nicknameItem.OnlyAvailableFor.Count <= 0)
                    {
                        isAvailableFor = true;
                    }
                    else if (nicknameItem.OnlyAvailableFor.Exists(c => c.Equals(Model?.Id,
                        StringComparison.OrdinalIgnoreCase)))
                    {
                        isAvailableFor = true;
                    }
                    // 將條件可用(isAvailable)的稱號加入稱號陳列名單
                    if (nicknameItem.isAvailable && isAvailableFor)
                    {
                        nicknameList.Add(nicknameItem);
                        // 將玩家身上已裝備的稱號加入名單
                        if (Model.Nickname != null)
                        {
                            if (nicknameItem.Id == Model.Nickname?.Id)
                            {
                                // The row cell is not known yet, so only the item is recorded;
                                // UpdateCell uses it to label the worn title.
                                Equipping.cell = null;
                                Equipping.item = nicknameItem;
                            }
                        }
                    }
                }
            }
            UpdateView();
        }
        
        /// <summary>
        /// 將選擇的稱號設為裝備稱號，顯示上一次選擇的稱號detail
        /// </summary>
        public void Finalize()
        {
            // With nothing chosen, this returns without equipping or clearing any state.
            if (Equipping.item == null)
            {
                return;
            }
            Model.EquipNickName(Equipping.item.Id);
            // clear isNew
            foreach (var nn in nicknameList)
            {
                if (nn.isNew)
                {
                    nn.isNew = false;
                }
            }
            
            UpdateNickName?.Invoke(Equipping.item.Name);
            
            nicknameList.Clear();
            
            Current.cell = null;
            Current.item = null;
            Equipping.cell = null;
            Equipping.item = null;
            // After this call the controller holds no character and no list.
            Model = null;
        }
        
        public void UpdateView()
        {
            int count = nicknameList.Count;
            OnUpdateView?.Invoke(count);
        }

        public void UpdateCell(UIScrollCellBase cell, int idx)
        {
            // Indexes past the list's end are ignored, so extra cells in the view stay unset.
            if (nicknameList.Count <= idx)
            {
                return;
            }
            Data.NicknameItem nicknameItem = nicknameList[idx];
            string nicknameId = string.Empty;
            string nicknameName = string.Empty;
            bool isNew = false;
            string equippingMsg = string.Empty;

            if (nicknameItem != null)
            {
                nicknameId = nicknameItem.Id;
                nicknameName = nicknameItem.Name;
                isNew = nicknameItem.isNew;
                
                // Only the row matching the chosen title shows the equipping text from the string
                // table; if that entry is missing, the text is null.
                equippingMsg = (Equipping.item != null && Equipping.item.Id == nicknameItem.Id)
                    ? Game.Data.Get<Data.StringTableItem>("UINicknameEquipping")?.StringValue
                    : string.Empty;
            }
            cell.SetCellView(nicknameId, nicknameName, isNew, equippingMsg);

        }

        /// <summary>
        /// A click commits the highlighted title as the one to equip, then redraws so the equipping
        /// label moves to it.
        /// </summary>
        public void CellClick(int idx)
        {
            // update equipping
            if (Current.item != null)
            {
                Equipping.cell = Current.cell;
                Equipping.item = Current.item;
            }
            
            UpdateView();
        }

        /// <summary>
        /// Assumes idx is within the list, unlike UpdateCell.
        /// </summary>
        public void SelectCell(UIScrollCellBase cell, int idx)
        {
            Current.cell = cell;
            Current.item = nicknameList[idx];
            UpdateDetails?.Invoke(Current.item);
        }

        /// <summary>
        /// Restores the previous highlight if one exists; otherwise it shows the first title's name
        /// as the heading and clears the details panel.
        /// </summary>
        public void SetDefaultSelected()
        {
            if (Current.item != null)
            {
                Current.cell?.Select();
                UpdateNameTitle?.Invoke(Current.item.Name);
            }
            else
            {
                string title = nicknameList.Count > 0 ? nicknameList[0].Name : string.Empty;
                UpdateNameTitle?.Invoke(title);
                UpdateDetails?.Invoke(null);
            }
        }
    }
}
