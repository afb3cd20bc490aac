using System;
using System.Collections.Generic;
using System.Linq;

namespace Fenratro.Data
{
    /// <summary>The books a character has opened (<see cref="LearnedSkill"/> by book id) and the book being read now.</summary>
    public class CharacterSkillTree
    {
        public event Action<string> SkillLearned;

        public string CurrentSkillTreeId { get; set; }

        public Dictionary<string, LearnSkill> LearnedSkill { get; set; } = new Dictionary<string, LearnSkill>();

        /// <summary>The record of a book, made when the book is opened the first time.</summary>
        public LearnSkill this[string bookId]
        {
            get
            {
                if (bookId == null) return null;
                if (!LearnedSkill.TryGetValue(bookId, out var skill))
                {
                    skill = new LearnSkill { BookId = bookId };
                    LearnedSkill.Add(bookId, skill);
                }
                return skill;
            }
        }

        /// <summary>Whether a node of any book has been learned.</summary>
        public bool HasSkill(string skillId)
        {
            return LearnedSkill.Values.Any(skill => skill.ClickedNodes.Contains(skillId));
        }

        public int GetExpertSkillCount()
        {
            return LearnedSkill.Values.Count(skill => skill.IsExpert);
        }

        /// <summary>How many nodes of the book can be learned now: their parents are learned and the book holds their experience.</summary>
        public int CheckActiveNode(string bookId)
        {
            var tree = Game.Data?.Get<SkillTreeItem>(bookId)?.SkillTree;
            if (tree == null) return 0;
            var skill = this[bookId];
            return tree.Vertices.Count(node => node.Item != null
                && !skill.ClickedNodes.Contains(node.Item.Id)
                && node.Item.NeedExp <= skill.CurrentExp
                && tree.InEdges(node).All(edge => skill.ClickedNodes.Contains(edge.Source.Item?.Id)));
        }

        public void LearnSkill(string bookId, string nodeId)
        {
            var skill = this[bookId];
            if (skill == null || skill.ClickedNodes.Contains(nodeId)) return;
            skill.ClickedNodes.Add(nodeId);
            SkillLearned?.Invoke(nodeId);
        }
    }
}
