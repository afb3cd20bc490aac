namespace Fenratro.Data
{
    public class BattleBuffer
    {
        public BattleBuffer(SkillNodeItem skillNode) { }
        public BattleBuffer(string characterId, string lua, object arg) { }
    }
}
