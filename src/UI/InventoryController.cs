using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.ComponentModel;
using System.Threading.Tasks;
using Artemis;
using Artemis.Blackboard;
using Fenratro.Data;
using Fenratro.Data.Graph;
using Fenratro.Battle;
using Fenratro.Resource;
using Fenratro.Utility;
using Fenratro.Features;
using Fenratro.Flow;
using Fenratro.FlowScript;
using Fenratro.Events;
using Fenratro.FSM.Main;
using Fenratro.FSM.Player;
using Fenratro.UI;
using Fenratro.Platform;
using Fenratro.Audio;
using Fenratro.GameInput;
using Fenratro.Flow.Battle;
using Ninject;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Fenratro.UI
{
    public partial class InventoryController : Controller<Fenratro.Data.Inventory>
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
