namespace Fenratro.Battle
{
    public enum BattleEventType
    {
        BeginBattle,
        LearnTalent,
        LearnSkill
    }
}
