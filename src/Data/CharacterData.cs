using Fenratro.Utility;

namespace Fenratro.Data
{
    /// <summary>The entity component of a character: it shows the <see cref="Character"/> it wraps to the entity's systems.</summary>
    public class CharacterData
    {
        public CharacterData(Character character)
        {
            Character = character;
        }

        public Character Character { get; set; }

        public string Id { get => Character?.Id; set => Character.Id = value; }
        public string Name { get => Character?.Name; set => Character.Name = value; }
        public string SurName { get => Character?.SurName; set => Character.SurName = value; }
        public int Level { get => Character?.Level ?? 0; set => Character.Level = value; }
        public string AppearanceID { get; set; }
        public EventBasedEnumArray<CharacterProperty, Property> Data { get => Character?.Data; set => Character.Data = value; }
        public EventBasedDictionary<EquipType, InventoryEx> Equip { get => Character?.Equip; set => Character.Equip = value; }
        public CharacterSkillTree SkillTree { get => Character?.SkillTree; set => Character.SkillTree = value; }
        public TalentData TalentData { get => Character?.TalentData; set => Character.TalentData = value; }

        /// <summary>Hours between two restocks of this character's shop.</summary>
        public int ReplenushInterval { get; set; }
    }
}
