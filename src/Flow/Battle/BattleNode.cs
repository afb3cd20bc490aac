namespace Fenratro.Flow.Battle
{
    public class BattleNode
    {
        public virtual Status GetValue() { return default; }
        public virtual object Clone() { return default; }
        internal virtual void OnBeforeSerialize(INodeGraph graph) { }
        internal virtual void OnAfterDeserialize(INodeGraph graph) { }
    }
}
