// Stand-in for UnityEngine.Events: events that hold listeners and call them on Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events;

public delegate void UnityAction();

public abstract class UnityEventBase
{
}

public class UnityEvent : UnityEventBase
{
    private readonly List<UnityAction> calls = new List<UnityAction>();

    public void AddListener(UnityAction call) { calls.Add(call); }
    public void RemoveListener(UnityAction call) { calls.Remove(call); }
    public void RemoveAllListeners() { calls.Clear(); }

    public void Invoke()
    {
        foreach (var call in calls.ToArray())
            call();
    }
}
