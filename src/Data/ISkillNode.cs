namespace Fenratro.Data
{
    public interface ISkillNode
    {
        int ActionPointCost { get; }
        int ManaCost { get; }
        Affected AffectedType { get; }
        UnitSelector Selector { get; }
        int BasicAttack { get; }
        HurtType HurtType { get; }
    }
}
