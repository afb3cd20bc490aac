using System;
using System.Collections.Generic;

namespace Fenratro.Utility
{
    public class EventBasedEnumArray<TEnum, TValue> : System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<TEnum, TValue>>
    {
        public IEnumerator<KeyValuePair<TEnum, TValue>> GetEnumerator() { return default; }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public event Action<TEnum, TValue> ValueChanged;
        public TValue this[TEnum key] { get => default; set { } }
    }
}
