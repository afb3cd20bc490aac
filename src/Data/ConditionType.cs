namespace Fenratro.Data
{
    public enum ConditionType
    {
        InventoryItem,
        None,
        Property,
        Talent,
        TalentType
    }
}
