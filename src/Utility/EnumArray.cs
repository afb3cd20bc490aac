using System.Collections.Generic;
using System.Linq;

namespace Fenratro.Utility
{
    /// <summary>Values by enum key; a key never set reads as default and is not counted.</summary>
    public class EnumArray<TEnum, TValue> : System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<TEnum, TValue>>
    {
        readonly Dictionary<TEnum, TValue> values = new Dictionary<TEnum, TValue>();

        public TValue this[TEnum key]
        {
            get => values.TryGetValue(key, out TValue value) ? value : default;
            set => values[key] = value;
        }

        public bool ContainsKey(TEnum key) { return values.ContainsKey(key); }

        public int Count => values.Count;

        // a copy, so that callers may set values while they walk the array
        public IEnumerator<KeyValuePair<TEnum, TValue>> GetEnumerator() { return values.ToList().GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
