// Small working replacement for the Artemis blackboard (Artemis.Blackboard) as the game's fork has it: named entries and triggers.
using System;
using System.Collections.Generic;

namespace Artemis.Blackboard;

public enum TriggerStateType
{
    Forward,
    Repeat
}

public class BlackBoard
{
    private readonly Dictionary<string, object> entries = new Dictionary<string, object>();
    private readonly Dictionary<string, List<Trigger>> triggers = new Dictionary<string, List<Trigger>>();

    // A missing entry reads as the default value.
    public T GetEntry<T>(string name)
    {
        if (!entries.TryGetValue(name, out var value) || value == null)
            return default;
        return value is T t ? t : (T)Convert.ChangeType(value, typeof(T));
    }

    // Checks the triggers watching the name: Forward when the value is new or changed, Repeat when it is set again.
    public void SetEntry<T>(string name, T value)
    {
        var state = entries.TryGetValue(name, out var old) && Equals(old, value) ? TriggerStateType.Repeat : TriggerStateType.Forward;
        entries[name] = value;
        if (triggers.TryGetValue(name, out var list))
            foreach (var t in list.ToArray())
                if (t.BlackBoard == this)
                    t.Check(state);
    }

    public void AddTrigger(Trigger trigger, bool fireImmediately)
    {
        trigger.BlackBoard = this;
        foreach (var name in trigger.Names)
        {
            if (!triggers.TryGetValue(name, out var list))
                triggers[name] = list = new List<Trigger>();
            list.Add(trigger);
        }
        if (fireImmediately)
            trigger.Check(TriggerStateType.Forward);
    }

    // The live lists and dictionaries: removing a trigger or clearing the entries changes them.
    public List<Trigger> TriggerList(string name) => triggers.TryGetValue(name, out var list) ? list : null;
    public Dictionary<string, List<Trigger>> TriggerList() => triggers;
    public Dictionary<string, object> EntryList() => entries;

    internal void Remove(Trigger trigger)
    {
        foreach (var name in trigger.Names)
            if (triggers.TryGetValue(name, out var list))
                list.Remove(trigger);
    }
}

public abstract class Trigger
{
    internal BlackBoard BlackBoard;
    internal string[] Names = new string[0];

    internal abstract void Check(TriggerStateType state);

    // Stops watching every name.
    public void RemoveThisTrigger()
    {
        BlackBoard?.Remove(this);
        BlackBoard = null;
    }
}

// Fires onFire when the condition holds, each time one of the watched names is set.
public class TriggerMultiCondition : Trigger
{
    private readonly Func<BlackBoard, TriggerStateType, bool> condition;
    private readonly Action<TriggerStateType> onFire;

    public TriggerMultiCondition(Func<BlackBoard, TriggerStateType, bool> condition, Action<TriggerStateType> onFire, params string[] names)
    {
        this.condition = condition;
        this.onFire = onFire;
        Names = names ?? new string[0];
    }

    internal override void Check(TriggerStateType state)
    {
        if (condition(BlackBoard, state))
            onFire?.Invoke(state);
    }
}
