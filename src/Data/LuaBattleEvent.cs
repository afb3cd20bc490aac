using System.Collections.Generic;
using Fenratro.Battle;

namespace Fenratro.Data
{
    /// <summary>The Lua buffers of one <see cref="BufferOrder"/>; an event runs them, then the next order's.</summary>
    public class LuaBattleEvent
    {
        readonly List<BattleBuffer> buffers = new List<BattleBuffer>();

        public LuaBattleEvent Next { get; set; }

        public void Add(BattleBuffer buffer)
        {
            buffers.Add(buffer);
        }

        public bool Remove(BattleBuffer buffer)
        {
            return buffers.Remove(buffer);
        }

        public void OnEvent(BattleEventType type, params object[] args)
        {
            foreach (BattleBuffer buffer in buffers.ToArray())
                buffer.OnEvent(type, args);
            Next?.OnEvent(type, args);
        }
    }
}
