using UnityEngine;
using Fenratro.Utility;

namespace Fenratro.Data
{
    public interface ICharacter : System.ComponentModel.INotifyPropertyChanged
    {
        string Id { get; }
        string Name { get; set; }
        string SurName { get; set; }
        string Description { get; }
        int Level { get; }
        int Exp { get; }
        int MaxExp { get; }
        int MaxWeight { get; }
        Sprite HeadSprite { get; }
        NicknameItem Nickname { get; set; }
        SkillTreeItem CurrentNeiGong { get; }
        ILearningSkillNode LearningSkillNode { get; }
        EventBasedEnumArray<CharacterProperty, Property> Data { get; }
        EventBasedDictionary<EquipType, InventoryEx> Equip { get; }
    }
}
