using System;
using System.Collections.Generic;
using System.Linq;

namespace Fenratro.Utility
{
    /// <summary>
    /// A dictionary raising ValueChanged(key, last, current) after each set, add or removal (a removal reports
    /// default as current, an add default as last). A missing key reads as default. Handlers may change the
    /// dictionary, e.g. remove the key they were told about.
    /// </summary>
    public class EventBasedDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        readonly Dictionary<TKey, TValue> values = new Dictionary<TKey, TValue>();

        public event Action<TKey, TValue, TValue> ValueChanged;

        public TValue this[TKey key]
        {
            get => values.TryGetValue(key, out TValue value) ? value : default;
            set
            {
                TValue last = this[key];
                values[key] = value;
                ValueChanged?.Invoke(key, last, value);
            }
        }

        public TValue this[int index] { get => values.ElementAt(index).Value; }

        public int Count => values.Count;

        public ICollection<TKey> Keys => values.Keys;

        public ICollection<TValue> Values => values.Values;

        public bool IsReadOnly => false;

        public void Add(TKey key, TValue value)
        {
            values.Add(key, value);
            ValueChanged?.Invoke(key, default, value);
        }

        public bool ContainsKey(TKey key) { return values.ContainsKey(key); }

        public bool Remove(TKey key)
        {
            if (!values.Remove(key, out TValue last))
                return false;
            ValueChanged?.Invoke(key, last, default);
            return true;
        }

        public bool TryGetValue(TKey key, out TValue value) { return values.TryGetValue(key, out value); }

        public void Clear()
        {
            foreach (TKey key in values.Keys.ToList())
                Remove(key);
        }

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item) { Add(item.Key, item.Value); }
        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item) { return ((ICollection<KeyValuePair<TKey, TValue>>)values).Contains(item); }
        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int index) { ((ICollection<KeyValuePair<TKey, TValue>>)values).CopyTo(array, index); }
        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item) { return ((ICollection<KeyValuePair<TKey, TValue>>)values).Contains(item) && Remove(item.Key); }

        // a copy, so that callers may change the dictionary while they walk it
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() { return values.ToList().GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
