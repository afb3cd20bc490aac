using Fenratro.Utility;

namespace Fenratro.Data
{
    public class CharacterData
    {
        public CharacterData(Character character) { }
        public string Id { get; set; }
        public string Name { get; set; }
        public string SurName { get; set; }
        public int Level { get; set; }
        public string AppearanceID { get; set; }
        public Character Character { get; set; }
        public EventBasedEnumArray<CharacterProperty, Property> Data { get; set; }
        public EventBasedDictionary<EquipType, InventoryEx> Equip { get; set; }
        public int ReplenushInterval { get; set; }
        public CharacterSkillTree SkillTree { get; set; }
        public TalentData TalentData { get; set; }
    }
}
