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

        public Character Character { get; }

        public string Id => Character?.Id;
        public string Name { get => Character?.Name; set => Character.Name = value; }
        public string SurName { get => Character?.SurName; set => Character.SurName = value; }
        public int Level => Character?.Level ?? 0;
        public string AppearanceID { get; set; }
        public EventBasedEnumArray<CharacterProperty, Property> Data => Character?.Data;
        public EventBasedDictionary<EquipType, InventoryEx> Equip => Character?.Equip;
        public CharacterSkillTree SkillTree => Character?.SkillTree;
        public TalentData TalentData => Character?.TalentData;

        /// <summary>Hours between two restocks of this character's shop.</summary>
        public int ReplenushInterval { get; set; }
    }
}
