using System;

namespace Fenratro.Flow.Battle
{
    public abstract class BattleNode : ICloneable
    {
        public abstract Status GetValue();

        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        internal virtual void OnBeforeSerialize(INodeGraph graph) { }

        internal virtual void OnAfterDeserialize(INodeGraph graph) { }
    }
}
