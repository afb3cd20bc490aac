using System.Collections.Generic;

namespace Fenratro.Data
{
    public class EquipInventoryItem : Fenratro.Data.InventoryItem
    {
        public Dictionary<string, int> BaseMaterials { get; set; }
        public Dictionary<CharacterProperty, int> Property { get; set; }
    }
}
