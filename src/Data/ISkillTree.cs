using System.Collections.Generic;

namespace Fenratro.Data
{
    /// <summary>A skill book: its tree of nodes and the experience it holds at most.</summary>
    public interface ISkillTree
    {
        int MaxExp { get; }
        SkillNodeItem FirstSkill { get; }
        IEnumerable<SkillNodeItem> GetNodes();
    }
}
