using System.Collections.Generic;
using FileHelpers;

namespace Fenratro.Data
{
    /// <summary>Weapons and armour; each owned piece is its own InventoryEx with its durability.</summary>
    public class EquipInventoryItem : Fenratro.Data.InventoryItem
    {
        [FieldOrder(50), DisplayName("屬性"), FieldConverter(typeof(EnumIntDictionaryConverter<CharacterProperty>))]
        public Dictionary<CharacterProperty, int> Property { get; set; }

        [FieldOrder(55), DisplayName("傷害"), FieldConverter(typeof(EnumIntDictionaryConverter<HurtType>))]
        public Dictionary<HurtType, int> Hurt { get; set; }

        [FieldOrder(60), DisplayName("耐久")]
        public int Durability { get; set; }

        [FieldOrder(61), DisplayName("重量")]
        public int Weight { get; set; }

        [FieldOrder(65), DisplayName("效果"), FieldConverter(typeof(StringListConverter))]
        public List<string> EffectId { get; set; }

        [FieldOrder(70), DisplayName("拆解材料"), FieldConverter(typeof(StringDictionaryConverter))]
        public Dictionary<string, int> BaseMaterials { get; set; }
    }
}
