using System;
using UnityEngine;
using Fenratro.Data;

namespace Fenratro.UI
{
    /// <summary>
    /// Shows an Inventory in a grid: filterInventory holds the entries that pass Filter, in the model's order,
    /// padded with empty cells; the views bound to it (WgInventory) draw it and route their cell events here.
    /// While a view is bound, every change of the model rebuilds the list through the views.
    /// </summary>
    public abstract class InventoryController : Controller<Fenratro.Data.Inventory>
    {
        public Action<int> UpdateView;
        public Func<int> OnePageCount;
        public Func<int> OneLineCount;
        public Action ResetScroll;
        public Action HideTip;
        public Action<RectTransform, InventoryEx> ShowTip;
        protected FilterInventory filterInventory = new FilterInventory();
        protected int currentType;
        protected InventoryType[] InventoryTypeArray;

        public InventoryController(Inventory model, params IView<Inventory>[] view) : base(model, view) { }

        public override void AddView(IView<Inventory> view)
        {
            if (view != null && views.Count == 0 && Model != null)
                Model.ItemChanged += OnModelChanged;
            base.AddView(view);
        }

        public override void RemoveView(IView<Inventory> view)
        {
            base.RemoveView(view);
            if (views.Count == 0 && Model != null)
                Model.ItemChanged -= OnModelChanged;
        }

        void OnModelChanged(string id, int lastValue, int value)
        {
            UpdateViews();
        }

        protected virtual bool Filter(InventoryEx itemEx) { return true; }

        /// <summary>Rebuilds the shown list from the model.</summary>
        public virtual void UpdateInventoryView(string id = "", int lastValue = 0, int value = 0)
        {
            filterInventory.Clear();
            if (Model != null)
            {
                foreach (var itemEx in Model)
                {
                    if (itemEx?.Item != null && Filter(itemEx))
                        filterInventory.Add(itemEx, itemEx.Count);
                }
            }
            filterInventory.SupplementNull(OnePageCount?.Invoke() ?? 0, OneLineCount?.Invoke() ?? 0);
            UpdateView?.Invoke(filterInventory.Count);
        }

        public abstract void ClickCell(int index);

        /// <summary>Fills a cell with the entry at index (an InventoryCell, or null for an empty cell).</summary>
        public virtual void UpdateCell(UIScrollCellBase cell, int index)
        {
            InventoryEx itemEx = ItemAt(index);
            if (itemEx?.Item == null)
            {
                cell.SetCellView((object)null);
                return;
            }
            cell.SetCellView(new InventoryCell
            {
                Sprite = GetItemSprite(index),
                Count = itemEx.Count > 1 ? itemEx.Count.ToString() : string.Empty,
                Name = itemEx.Item.Name,
                IsNew = itemEx.IsNew,
                IsFavorite = IsFavoriteItem(index)
            });
        }

        public virtual void SelectCell(UIScrollCellBase cell, int index)
        {
            InventoryEx itemEx = ItemAt(index);
            if (itemEx == null)
                HideTip?.Invoke();
            else
                ShowTip?.Invoke(RectOf(cell), itemEx);
        }

        public virtual void DeselectCell()
        {
            HideTip?.Invoke();
        }

        public void BeginDragItem(UIScrollCellBase cell, int index)
        {
            HideTip?.Invoke();
        }

        public void DragItem(UIScrollCellBase cell, int index)
        {
            HideTip?.Invoke();
        }

        public void EndDragItem(UIScrollCellBase cell, int index)
        {
            SelectCell(cell, index);
        }

        /// <summary>The screen closes: the tip goes and the model is no longer watched.</summary>
        public virtual void OnClose()
        {
            HideTip?.Invoke();
            if (Model != null)
                Model.ItemChanged -= OnModelChanged;
        }

        protected virtual Sprite GetItemSprite(int index)
        {
            return ItemAt(index)?.Item?.Icon;
        }

        protected virtual bool IsFavoriteItem(InventoryEx itemEx) { return itemEx != null; }

        protected virtual bool IsFavoriteItem(int idx) { return true; }

        protected InventoryEx ItemAt(int index)
        {
            return index >= 0 && index < filterInventory.Count ? filterInventory[index] : null;
        }

        protected static RectTransform RectOf(Component cell)
        {
            return cell == null ? null : cell.transform as RectTransform ?? cell.GetComponent<RectTransform>();
        }
    }
}
