namespace Fenratro.Data
{
    /// <summary>Quality grades, lowest first.</summary>
    public enum InventoryLevel
    {
        Normal,
        Fine,
        Rare,
        Epic,
        Special
    }
}
