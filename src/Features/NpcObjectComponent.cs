using Fenratro.Data;

namespace Fenratro.Features
{
    public class NpcObjectComponent
    {
        public NpcItem Npc { get; set; }
    }
}
