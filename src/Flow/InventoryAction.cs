namespace Fenratro.Flow
{
    public class InventoryAction
    {
        public string inventoryId;
        public int count;
        public SetFlagAction.Method state;
        public Status GetValue() { return default; }
    }
}
