using System;
using System.Collections.Generic;
using Fenratro.Utility;

namespace Fenratro.Data
{
    /// <summary>
    /// The Lua buffers by character id (one each). It fills every slot of the event array it is given, chained
    /// in <see cref="BufferOrder"/>, so that an event sent to the first slot reaches every buffer in order.
    /// </summary>
    public class BattleBufferDictionary
    {
        readonly Dictionary<string, BattleBuffer> buffers = new Dictionary<string, BattleBuffer>();
        readonly EnumArray<BufferOrder, LuaBattleEvent> events;

        public BattleBufferDictionary(EnumArray<BufferOrder, LuaBattleEvent> events)
        {
            this.events = events;
            LuaBattleEvent next = null;
            var orders = (BufferOrder[])Enum.GetValues(typeof(BufferOrder));
            for (int i = orders.Length - 1; i >= 0; i--)
            {
                events[orders[i]] = events[orders[i]] ?? new LuaBattleEvent();
                events[orders[i]].Next = next;
                next = events[orders[i]];
            }
        }

        public void Add(BattleBuffer buffer)
        {
            if (buffer == null) return;
            string key = buffer.CharacterId ?? string.Empty;
            Remove(key);
            buffers.Add(key, buffer);
            events[buffer.Order].Add(buffer);
        }

        public bool ContainsKey(string characterId)
        {
            return buffers.ContainsKey(characterId ?? string.Empty);
        }

        public bool Remove(string characterId)
        {
            if (!buffers.Remove(characterId ?? string.Empty, out BattleBuffer buffer))
                return false;
            events[buffer.Order].Remove(buffer);
            return true;
        }
    }
}
