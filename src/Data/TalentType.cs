namespace Fenratro.Data
{
    /// <summary>The talent trees; the value is the first digit of a talent node id.</summary>
    public enum TalentType
    {
        Fast = 0,
        Power = 1,
        Skill = 2,
        Mind = 3,
        Body = 4,
        Luck = 5
    }
}
