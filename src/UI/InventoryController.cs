using System;
using UnityEngine;
using Fenratro.Data;

namespace Fenratro.UI
{
    public class InventoryController : Controller<Fenratro.Data.Inventory>
    {
        protected virtual bool Filter(InventoryEx itemEx) { return default; }
        public virtual void ClickCell(int index) { }
        public virtual void SelectCell(UIScrollCellBase cell, int index) { }
        public virtual void DeselectCell() { }
        public virtual void UpdateCell(UIScrollCellBase cell, int index) { }
        protected virtual Sprite GetItemSprite(int index) { return default; }
        public InventoryController(Inventory model, params IView<Inventory>[] view) : base(model, view) { }
        public Action<int> UpdateView;
        public Func<int> OnePageCount;
        public Func<int> OneLineCount;
        public Action ResetScroll;
        public Action HideTip;
        public Action<RectTransform, InventoryEx> ShowTip;
        protected FilterInventory filterInventory;
        protected int currentType;
        protected InventoryType[] InventoryTypeArray;
        public virtual void UpdateInventoryView(string id = "", int lastValue = 0, int value = 0) { }
        public void BeginDragItem(UIScrollCellBase cell, int index) { }
        public void DragItem(UIScrollCellBase cell, int index) { }
        public void EndDragItem(UIScrollCellBase cell, int index) { }
    }
}
