/*
 * Answers skill checks against the global Game state, and runs forge-learning and quest steps by
 * building an action object and calling its GetValue at once.
 */
using Fenratro.Events;
using Fenratro.Flow;
using Fenratro.Utility;
using System.Linq;

namespace Fenratro.Data
{
    public class NormalEventController
    {
        public NormalEventController()
        {
        }

        /// <summary>
        /// 是否有學到某個技能
        /// </summary>
        /// <param name="characterId">角色ID</param>
        /// <param name="skillId">技能ID</param>
        /// <returns>是否有學到</returns>
        public bool HasSkill(string characterId, string skillId)
        {
            // A character id that is missing from PlayData gives false instead of reaching the
            // indexer below.
            if (!Game.PlayData.Character.ContainsKey(characterId))
            {
                return false;
            }
            return Game.PlayData.Character[characterId].SkillTree.HasSkill(skillId);
        }
        public bool AnyHasSkill(string skillId)
        {
            var teamMembers = Game.Teammates.GetAllData<CharacterData>().ToList();
            if (!teamMembers.HasData())
            {
                return false;
            }

            bool hasSkill = false;
            foreach (var character in teamMembers)
            {
                // Returns true at the first teammate who knows the skill; after a full pass with
                // no match the result stays false.
                hasSkill = character.SkillTree.HasSkill(skillId);
                if (hasSkill)
                {
                    break;
                }
            }
            return hasSkill;
        }

        public void LearnForge(string forgeId)
        {
            var action = new LearnForgeFormulaAction() { forgeId = forgeId };
            action.GetValue();
        }

        public void QuestAction(int type,string questId)
        {
            // The int is cast to QuestEventType without a check, so callers must pass a value the
            // enum defines.
            QuestEventType questType = (QuestEventType)type;
            var action = new GivenQuestAction { type = questType, questId = questId };
            action.GetValue();
        }
    }
}
