using System.Collections.Generic;

namespace Fenratro.Data
{
    public class NormalBufferItem : Fenratro.Data.Item
    {
        public string Name { get; set; }
        public Dictionary<CharacterProperty, int> Property { get; set; }
        public string Description { get; set; }
        public int TotalTime { get; set; }
        public int TriggerTime { get; set; }
    }
}
