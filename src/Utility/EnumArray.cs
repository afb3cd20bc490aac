using System.Collections.Generic;

namespace Fenratro.Utility
{
    public class EnumArray<TEnum, TValue> : System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<TEnum, TValue>>
    {
        public TValue this[TEnum key] { get => default; set { } }
        public bool ContainsKey(TEnum key) { return default; }
        public int Count { get; }
        public IEnumerator<KeyValuePair<TEnum, TValue>> GetEnumerator() { return default; }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
