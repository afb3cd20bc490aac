namespace Fenratro.Data
{
    /// <summary>The axes of the talent radar.</summary>
    public enum TalentProperty
    {
        Speed,
        Strength,
        Technique,
        Wisdom,
        Constitution,
        Fortune
    }
}
