namespace Fenratro.Data
{
    /// <summary>Kinds of formulas the player learns.</summary>
    public enum AlchemyType
    {
        Forge,
        Smelt,
        Cooking,
        Medicine
    }
}
