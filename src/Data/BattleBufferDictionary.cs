using Fenratro.Utility;

namespace Fenratro.Data
{
    public class BattleBufferDictionary
    {
        public BattleBufferDictionary(EnumArray<BufferOrder, LuaBattleEvent> events) { }
        public void Add(BattleBuffer buffer) { }
        public bool ContainsKey(string characterId) { return default; }
        public bool Remove(string characterId) { return default; }
    }
}
