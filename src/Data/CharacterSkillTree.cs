using System;
using System.Collections.Generic;

namespace Fenratro.Data
{
    public class CharacterSkillTree
    {
        public event Action<string> SkillLearned;
        public string CurrentSkillTreeId { get; set; }
        public Dictionary<string, LearnSkill> LearnedSkill { get; set; }
        public LearnSkill this[string bookId] { get => default; }
        public bool HasSkill(string skillId) { return default; }
        public int GetExpertSkillCount() { return default; }
        public int CheckActiveNode(string bookId) { return default; }
        public void LearnSkill(string bookId, string nodeId) { }
    }
}
