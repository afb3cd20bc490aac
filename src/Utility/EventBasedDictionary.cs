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

namespace Fenratro.Utility
{
    public partial class EventBasedDictionary<TKey, TValue> : System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<TKey, TValue>>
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
