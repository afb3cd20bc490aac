namespace Fenratro.Data
{
    public enum InventoryLevel
    {
        Special
    }
}
