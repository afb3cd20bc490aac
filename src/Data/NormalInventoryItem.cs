using System.Collections.Generic;
using FileHelpers;

namespace Fenratro.Data
{
    /// <summary>Consumables, materials and other items that are used up.</summary>
    public class NormalInventoryItem : Fenratro.Data.InventoryItem
    {
        [FieldOrder(50), DisplayName("使用時機")]
        public InventoryUseTime UseTIme { get; set; }

        [FieldOrder(55), DisplayName("屬性"), FieldConverter(typeof(EnumIntDictionaryConverter<CharacterProperty>))]
        public Dictionary<CharacterProperty, int> Property { get; set; }

        [FieldOrder(60), DisplayName("硬度")]
        public int Hardness { get; set; }

        [FieldOrder(61), DisplayName("重量")]
        public int Weight { get; set; }

        [FieldOrder(62), DisplayName("耐久")]
        public int Durability { get; set; }

        [FieldOrder(65), DisplayName("持續效果"), LinkTo(nameof(normalBuffer))]
        public string NormalBufferId { get; set; }

        public NormalBufferItem normalBuffer;
    }
}
