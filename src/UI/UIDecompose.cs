/*
 * Runs the item decomposition screen: on Show it builds a DecomposeInventoryController over the
 * player's inventory and routes its events to the inventory list, the decompose cost panel, the
 * tip widget and a result popup. It then wires the panel's decompose click back to the controller.
 * Input is split into two states, one for the inventory widget and one for the decompose button,
 * and each widget's EnterBlock switches to its own state. Close undoes the subscriptions, and it
 * removes the widget events while the controller still exists, because RemoveController sets the
 * controller to null.
 */
using DG.Tweening;
using Fenratro.Data;
using Fenratro.Flow;
using Fenratro.Manager;
using Fenratro.UI.Animation;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class UIDecompose : UIForm
    {
        [SerializeField]
        private WgInventory wgInventory;

        [SerializeField]
        private WgDecompose wgDecompose;

        [SerializeField]
        private WgInventoryTip wgTip;

        [SerializeField]
        private Transform inventoryCellParent = null;

        /// <summary>
        /// Created once in Awake and reused on every Show to look up UI text by key.
        /// </summary>
        private StringTableController stringTable;

        /// <summary>
        /// Rebuilt on each Show and set to null on Close, so it only holds a controller while the
        /// form is shown.
        /// </summary>
        private DecomposeInventoryController controller;

        protected override void Awake()
        {
            base.Awake();
            stringTable = new StringTableController();
        }

        /// <summary>
        /// InitializeController has to run before InitailizeWidgetEvents, which binds a method of
        /// the new controller. The form starts in the Inventory state, so the inventory widget gets
        /// input first.
        /// </summary>
        public override void Show()
        {
            base.Show();
            InitializeController();
            InitailizeWidgetEvents();
            controller.AddView(wgInventory);
            wgInventory.EnterBlock += EnterInventory;
            wgDecompose.EnterBlock += EnterDecompose;
            SetInput((int)State.Inventory, wgInventory.InputSelectable);
            SetInput((int)State.Button, wgDecompose.InputSelectable);
            EnterState((int)State.Inventory);
            controller.IniMoney();
            // WgDecompose puts the same unit text on both money lines. The titles and the button
            // label come from the string table.
            wgDecompose.SetUITText(
                stringTable["UIDecompose0"],
                stringTable["UIRepair1"],
                stringTable["UIRepair2"],
                stringTable["UIDecompose3"]);
        }

        public override void Close()
        {
            // Removing the EnterBlock handlers added in Show stops a later Show from attaching
            // them a second time.
            wgInventory.EnterBlock -= EnterInventory;
            wgDecompose.EnterBlock -= EnterDecompose;
            // This must come before RemoveController, because removing
            // controller.DecomposeSeletedItems needs a controller that is not null.
            RemoveWidgetEvents();
            RemoveController();
            base.Close();
        }

        private void EnterInventory()
        {
            EnterState((int)State.Inventory);
        }

        private void EnterDecompose()
        {
            EnterState((int)State.Button);
        }

        private void InitializeController()
        {
            controller = new DecomposeInventoryController(
                Game.PlayData.PlayerInventory
                );
            controller.ShowTip += wgTip.ShowTip;
            controller.RefreshCells += RefreshCells;
            controller.UpdateTotalCost += wgDecompose.UpdateTotalCost;
            controller.UpdateHaveMoney += wgDecompose.UpdateHaveMoney;
            controller.UpdateDecomposeCostColor += wgDecompose.SetTotalCostTextColor;
            controller.ShowDecomposeSelectedButton += wgDecompose.ShowDecomposeSelectedButton;
            controller.ShowDecomposeResult += ShowResult;
            controller.AddView(wgInventory);
            controller.DoOrder();
        }


        /// <summary>
        /// Each unsubscription matches a subscription in InitializeController. The null check makes
        /// a second call do nothing.
        /// </summary>
        private void RemoveController()
        {
            if (controller != null)
            {
                controller.ShowTip -= wgTip.ShowTip;
                controller.RefreshCells -= RefreshCells;
                controller.UpdateTotalCost -= wgDecompose.UpdateTotalCost;
                controller.UpdateHaveMoney -= wgDecompose.UpdateHaveMoney;
                controller.UpdateDecomposeCostColor -= wgDecompose.SetTotalCostTextColor;
                controller.ShowDecomposeSelectedButton -= wgDecompose.ShowDecomposeSelectedButton;
                controller.ShowDecomposeResult -= ShowResult;
                controller.RemoveView(wgInventory);
                controller = null;
            }
        }

        private void InitailizeWidgetEvents()
        {
            wgDecompose.OnDecomposeClick += controller.DecomposeSeletedItems;
        }

        private void RemoveWidgetEvents()
        {
            wgDecompose.OnDecomposeClick -= controller.DecomposeSeletedItems;
        }

        /// <summary>
        /// Receives the decomposed items with their counts and shows them in a WgDecomposeResult
        /// widget inside a new overlay. UpdtaeView reads the title from data[0] and the dictionary
        /// from data[1].
        /// </summary>
        private void ShowResult(Dictionary<InventoryEx, int> dic)
        {
            var ui = Game.UI.Open<UIOverlay>();
            var prefab = Game.Resource.Load<WgDecomposeResult>("UI/Widget/Decompose/WgDecomposeResult.prefab");
            var resultWidget = ui.CreateWidget<WgDecomposeResult>(prefab);

            // On confirm, the money display is read again through the controller before the
            // overlay closes.
            resultWidget.onClose += delegate ()
            {
                controller.IniMoney();
                ui.Close();
            };
            var result = stringTable["UIDecomposeResult"];
            resultWidget.UpdtaeView(result, dic);
            var block = resultWidget.GetComponent<UIBlock>();
            // The overlay's input list holds only the result block, so confirm input goes to the
            // popup.
            ui.Init(
                new List<GameInput.UIInputSelectable>
                {
                    block.InputSelectable
                }
                );
        }

        /// <summary>
        /// Blanks every cell at or past itemsCount. With 3 items and 8 cells, cells 3 to 7 get
        /// SetCellView(null), which hides their item image. By default GetComponentsInChildren
        /// finds only active cells.
        /// </summary>
        private void RefreshCells(int itemsCount)
        {
            var cells = inventoryCellParent.GetComponentsInChildren<WgDecomposeInventoryCell>();
            for (int i = itemsCount; i < cells.Length; i++)
            {
                cells[i].SetCellView(null);
            }
        }

        /// <summary>
        /// The values are cast to int for SetInput and EnterState, and Inventory and Button each
        /// map to one widget's input.
        /// </summary>
        private enum State : int
        {
            None = 0,
            Inventory = 1,
            Button = 2
        }
    }
}
