using System;
using Fenratro.Data;

namespace Fenratro.UI
{
    /// <summary>
    /// An inventory grid with tabs: InventoryTypeArray lists the tabs, currentType is the open one, and an
    /// entry is shown when MatchNewType puts its item in the open tab. Each rebuild tells every tab whether it has
    /// entries (UpdateTabState) and how many new ones (UpdateNewIcon).
    /// </summary>
    public abstract class TypeInventoryController : Fenratro.UI.InventoryController
    {
        public Action<int, bool> UpdateTabState;
        public Action<int, int> UpdateNewIcon;

        public TypeInventoryController(Inventory model, params IView<Inventory>[] view) : base(model, view) { }

        /// <summary>
        /// The tab of an item: the position of its type, or else of its category, in InventoryTypeArray; -1 for none.
        /// Without tabs every item is in tab 0.
        /// </summary>
        protected virtual int MatchNewType(InventoryItem item)
        {
            if (item == null)
                return -1;
            if (InventoryTypeArray == null)
                return 0;
            int index = Array.IndexOf(InventoryTypeArray, item.Type);
            return index >= 0 ? index : Array.IndexOf(InventoryTypeArray, (InventoryType)((int)item.Type / 100));
        }

        protected override bool Filter(InventoryEx itemEx)
        {
            return MatchNewType(itemEx.Item) == currentType;
        }

        public override void UpdateInventoryView(string id = "", int lastValue = 0, int value = 0)
        {
            base.UpdateInventoryView(id, lastValue, value);
            if (InventoryTypeArray == null || Model == null)
                return;
            int[] counts = new int[InventoryTypeArray.Length];
            int[] news = new int[InventoryTypeArray.Length];
            foreach (var itemEx in Model)
            {
                int tab = itemEx?.Item == null ? -1 : MatchNewType(itemEx.Item);
                if (tab < 0 || tab >= counts.Length)
                    continue;
                counts[tab]++;
                if (itemEx.IsNew)
                    news[tab]++;
            }
            for (int i = 0; i < counts.Length; i++)
            {
                UpdateTabState?.Invoke(i, counts[i] > 0);
                UpdateNewIcon?.Invoke(i, news[i]);
            }
        }

        /// <summary>Opens another tab.</summary>
        public virtual void ChangeType(int index)
        {
            currentType = index;
            HideTip?.Invoke();
            ResetScroll?.Invoke();
            UpdateInventoryView();
        }
    }
}
