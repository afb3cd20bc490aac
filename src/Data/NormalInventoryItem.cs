using System.Collections.Generic;

namespace Fenratro.Data
{
    public class NormalInventoryItem : Fenratro.Data.InventoryItem
    {
        public int Durability { get; set; }
        public int Hardness { get; set; }
        public int Weight { get; set; }
        public Dictionary<CharacterProperty, int> Property { get; set; }
        public InventoryUseTime UseTIme { get; set; }
        public NormalBufferItem normalBuffer;
    }
}
