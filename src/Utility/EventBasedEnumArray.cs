using System;
using System.Collections.Generic;

namespace Fenratro.Utility
{
    /// <summary>
    /// An <see cref="EnumArray{TEnum, TValue}"/> whose setter raises ValueChanged(key, new value) before it stores the
    /// value, so a handler still reads the old value through the indexer.
    /// </summary>
    public class EventBasedEnumArray<TEnum, TValue> : System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<TEnum, TValue>>
    {
        readonly EnumArray<TEnum, TValue> values = new EnumArray<TEnum, TValue>();

        public IEnumerator<KeyValuePair<TEnum, TValue>> GetEnumerator() { return values.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public event Action<TEnum, TValue> ValueChanged;

        public TValue this[TEnum key]
        {
            get => values[key];
            set
            {
                ValueChanged?.Invoke(key, value);
                values[key] = value;
            }
        }
    }
}
