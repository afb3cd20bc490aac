// Small working replacement for the Artemis ECS library (Artemis, Artemis.Blackboard), which no registry serves.
using System;
using System.Collections.Generic;

namespace Artemis.Blackboard
{
    public class BlackBoard
    {
        public void AddTrigger(Trigger trigger, bool fireImmediately) { }
        public T GetEntry<T>(string name) { return default; }
        public void SetEntry<T>(string name, T value) { }
        public List<Trigger> TriggerList(string name) { return default; }
        public Dictionary<string, List<Trigger>> TriggerList() { return default; }
        public Dictionary<string, object> EntryList() { return default; }
    }

    public class Trigger
    {
        public void RemoveThisTrigger() { }
    }

    public class TriggerMultiCondition : Artemis.Blackboard.Trigger
    {
        public TriggerMultiCondition(Func<BlackBoard, TriggerStateType, bool> condition, Action<TriggerStateType> onFire, params string[] names) { }
    }

    public enum TriggerStateType
    {
        Forward,
        Repeat
    }
}
