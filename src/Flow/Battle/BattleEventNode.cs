/*
 * A flow node tied to a battle event type that holds an ordered list of child nodes. GetValue
 * always reports Success; the children run only through OnEvent, which calls each child's GetValue
 * in order and ignores their results. Add together with the enumerator allows collection
 * initializer syntax. The serialization hooks visit every child before the node itself.
 */
using Fenratro.Battle;
using Fenratro.Data;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections;
using System.Linq.Expressions;

namespace Fenratro.Flow.Battle
{
    [Description("事件")]
    [JsonObject]
    public class BattleEventNode : BattleNode, IEventNode, IEnumerable<BattleNode>, IEnumerable
    {
        public const string Category = "事件";

        [InputField("發生時機", false)]
        public BattleEventType eventType;

        public override Status GetValue()
        {
            return Status.Success;
        }

        public List<BattleNode> child = new List<BattleNode>();

        public BattleEventNode()
        {
        }

        public BattleEventNode(BattleEventType eventType)
        {
            this.eventType = eventType;
        }

        /// <summary>
        /// Empty hooks that subclasses can override.
        /// </summary>
        public virtual void Register() { }

        public virtual void Unregister() { }

        protected internal virtual void OnEvent(BattleUnit unit)
        {
            // A null list runs nothing, and each child runs even if an earlier one failed.
            if(child != null)
            {
                for (int i = 0; i < child.Count; i++)
                {
                    child[i].GetValue();
                }
            }
        }

        public void Add(BattleNode node)
        {
            child.Add(node);
        }

        public void Remove(BattleNode node)
        {
            child.Remove(node);
        }

        public IEnumerator<BattleNode> GetEnumerator()
        {
            return child.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return child.GetEnumerator();
        }

        internal override void OnBeforeSerialize(INodeGraph graph)
        {
            foreach (var c in child) {
                c.OnBeforeSerialize(graph);
            }

            base.OnBeforeSerialize(graph);
        }

        internal override void OnAfterDeserialize(INodeGraph graph)
        {
            foreach (var c in child)
            {
                c.OnAfterDeserialize(graph);
            }

            base.OnAfterDeserialize(graph);
        }

        public override object Clone()
        {
            BattleEventNode node = base.Clone() as BattleEventNode;
            // The clone gets a new list holding the same child instances, so the clone and the
            // original share their child nodes.
            node.child = new List<BattleNode>(child);
            return node;
        }
    }
}
