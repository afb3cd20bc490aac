/*
 * Binds a looping vertical scroll list of inventory cells to an InventoryController, as the view
 * half of the pair. Assigning Controller first detaches every handler wired to the previous
 * controller. It then subscribes this view to the controller's view-update, page-count, line-count
 * and scroll-reset callbacks, and routes the list's cell update, selection, click and drag events
 * into the controller. Data reaches the list through UpdateView(int), which sets the cell total
 * and refills, and comes back as per-cell callbacks. OnDestroy repeats the detach so the
 * controller stops holding handlers into a destroyed view.
 */
using System;
using DG.Tweening;
using Fenratro.Data;
using Fenratro.Utility;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WgInventory : UIBlock, IScrollHandler, IView<Inventory>
    {
        [SerializeField] UILoopVerticalScrollRect inventory = null;

        /// <summary>
        /// Handed to the scroll list when a controller is assigned; because += on a delegate copies
        /// the handlers held at that moment, handlers added to this field later reach the list only
        /// after Controller is assigned again.
        /// </summary>
        public System.Action OnCellCountChange;

        InventoryController controller;

        public global::Controller<Inventory> Controller
        {
            get => controller;
            set
            {
                // Detaching by the same method groups before re-attaching means reassigning the
                // same controller leaves its handlers subscribed once rather than twice.
                if (controller != null)
                {
                    controller.UpdateView -= UpdateView;
                    controller.OnePageCount -= OnePageCount;
                    controller.OneLineCount -= OneLineCount;
                    controller.ResetScroll -= ResetScroll;

                    inventory.OnUpdateCell -= controller.UpdateCell;
                    inventory.OnSelectCell -= controller.SelectCell;
                    inventory.OnDeselectCell -= controller.DeselectCell;
                    inventory.OnClickCell -= controller.ClickCell;
                    inventory.OnUpdateCell -= OnUpdateCell;
                    inventory.OnCellCountChange -= OnCellCountChange;
                    inventory.OnBeginDragCell -= controller.BeginDragItem;
                    inventory.OnDragCell -= controller.DragItem;
                    inventory.OnEndDragCell -= controller.EndDragItem;
                }
                // A value that is not an InventoryController becomes null here, so the view ends
                // up unbound with no handlers attached.
                controller = value as InventoryController;
                if (controller == null) return;

                controller.UpdateView += UpdateView;
                controller.OnePageCount += OnePageCount;
                controller.OneLineCount += OneLineCount;
                controller.ResetScroll += ResetScroll;

                inventory.OnUpdateCell += controller.UpdateCell;
                inventory.OnSelectCell += controller.SelectCell;
                inventory.OnDeselectCell += controller.DeselectCell;
                inventory.OnClickCell += controller.ClickCell;
                inventory.OnUpdateCell += OnUpdateCell;
                inventory.OnCellCountChange += OnCellCountChange;
                inventory.OnBeginDragCell += controller.BeginDragItem;
                inventory.OnDragCell += controller.DragItem;
                inventory.OnEndDragCell += controller.EndDragItem;
            }
        }

        /// <summary>
        /// Mirrors the detach block of the Controller setter; the two lists must stay in step or
        /// the controller and list keep references into this destroyed view.
        /// </summary>
        protected override void OnDestroy()
        {
            if (controller != null)
            {
                controller.UpdateView -= UpdateView;
                controller.OnePageCount -= OnePageCount;
                controller.OneLineCount -= OneLineCount;
                controller.ResetScroll -= ResetScroll;

                inventory.OnUpdateCell -= controller.UpdateCell;
                inventory.OnSelectCell -= controller.SelectCell;
                inventory.OnDeselectCell -= controller.DeselectCell;
                inventory.OnClickCell -= controller.ClickCell;
                inventory.OnUpdateCell -= OnUpdateCell;
                inventory.OnCellCountChange -= OnCellCountChange;
                inventory.OnBeginDragCell -= controller.BeginDragItem;
                inventory.OnDragCell -= controller.DragItem;
                inventory.OnEndDragCell -= controller.EndDragItem;
            }
        }

        /// <summary>
        /// Passes pointer scroll events received on this widget to the scroll list, so wheel input
        /// over the widget moves the list.
        /// </summary>
        public void OnScroll(PointerEventData eventData)
        {
            inventory.OnScroll(eventData);
        }

        /// <summary>
        /// Ignores the passed model and asks the controller to rebuild the inventory view from its
        /// own state.
        /// </summary>
        public void UpdateView(Inventory model)
        {
            controller.UpdateInventoryView();
        }

        /// <summary>
        /// Sets how many cells the list holds (37 items gives totalCount 37), then refills the
        /// visible cells for that total.
        /// </summary>
        public void UpdateView(int count)
        {
            inventory.totalCount = count;
            inventory.RefillCells();
        }

        /// <summary>
        /// Lets the controller ask how many cells fit on one page and in one line, read live from
        /// the scroll list.
        /// </summary>
        int OnePageCount() => inventory.OnePageCount;

        int OneLineCount() => inventory.OneLineCount;

        void ResetScroll()
        {
        }

        /// <summary>
        /// Registers each refreshed cell with the block's input navigation so it can be reached by
        /// input; skipped when the block has no input selectable.
        /// </summary>
        void OnUpdateCell(UIScrollCellBase cell, int index)
        {
            if (InputSelectable != null)
            {
                InputSelectable.SetInputButton(cell.gameObject);
            }
        }
    }
}
