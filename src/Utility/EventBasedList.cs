using System;
using System.Collections.ObjectModel;

namespace Fenratro.Utility
{
    /// <summary>A list raising ValueChanged(index, old item, new item) on every insert, set and removal (Clear removes each item).</summary>
    public class EventBasedList<T> : Collection<T>
    {
        public event Action<int, T, T> ValueChanged;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            ValueChanged?.Invoke(index, default, item);
        }

        protected override void SetItem(int index, T item)
        {
            T last = this[index];
            base.SetItem(index, item);
            ValueChanged?.Invoke(index, last, item);
        }

        protected override void RemoveItem(int index)
        {
            T last = this[index];
            base.RemoveItem(index);
            ValueChanged?.Invoke(index, last, default);
        }

        protected override void ClearItems()
        {
            while (Count > 0)
                RemoveItem(Count - 1);
        }
    }
}
