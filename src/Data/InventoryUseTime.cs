namespace Fenratro.Data
{
    public enum InventoryUseTime
    {
        All,
        Battle,
        None
    }
}
