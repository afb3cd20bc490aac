using System;
using System.Collections.Generic;

namespace Fenratro.Utility
{
    public class EventBasedDictionary<TKey, TValue> : System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<TKey, TValue>>
    {
        public event Action<TKey, TValue, TValue> ValueChanged;
        public TValue this[TKey key] { get => default; set { } }
        public TValue this[int index] { get => default; }
        public int Count { get; }
        public void Add(TKey key, TValue value) { }
        public bool ContainsKey(TKey key) { return default; }
        public bool Remove(TKey key) { return default; }
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() { return default; }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
