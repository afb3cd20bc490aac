namespace Fenratro.Events
{
    public enum HintType
    {
        Achievement,
        AreaFriendlyDown,
        AreaFriendlyUp,
        CharacterPropertyDown,
        CharacterPropertyUp,
        FoodBufferDisappeared,
        MadnessDown,
        MadnessUp,
        Money,
        MoralDown,
        MoralUp
    }
}
