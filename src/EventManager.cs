using System;
using System.Collections.Generic;

namespace Fenratro
{
    /// <summary>Delivers each sent event to the receivers registered for its type (or a base type of it).</summary>
    public class EventManager
    {
        readonly Dictionary<Type, List<(Delegate receiver, Action<EventArgs> call)>> receivers = new Dictionary<Type, List<(Delegate, Action<EventArgs>)>>();

        public void Register<T>(Action<T> receiver) where T : EventArgs
        {
            if (!receivers.TryGetValue(typeof(T), out var list))
                receivers[typeof(T)] = list = new List<(Delegate, Action<EventArgs>)>();
            list.Add((receiver, e => receiver((T)e)));
        }

        public void Unregister<T>(Action<T> receiver) where T : EventArgs
        {
            if (receivers.TryGetValue(typeof(T), out var list))
                list.RemoveAll(r => r.receiver.Equals(receiver));
        }

        public void Send(EventArgs e)
        {
            for (Type type = e.GetType(); type != null; type = type.BaseType)
            {
                if (!receivers.TryGetValue(type, out var list))
                    continue;
                foreach (var r in list.ToArray())
                {
                    try
                    {
                        r.call(e);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(ex);
                    }
                }
            }
        }
    }
}
