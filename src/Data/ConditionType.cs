namespace Fenratro.Data
{
    /// <summary>What a learning condition checks: nothing, a stat, a learned talent, an item count, the talents of a tree.</summary>
    public enum ConditionType
    {
        None,
        Property,
        Talent,
        InventoryItem,
        TalentType
    }
}
