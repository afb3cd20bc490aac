using Fenratro.Data;

namespace Fenratro.Features
{
    /// <summary>The NPC record an entity was spawned from.</summary>
    public class NpcObjectComponent
    {
        public NpcItem Npc { get; set; }
    }
}
