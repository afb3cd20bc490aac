using System.Collections.Generic;

namespace Fenratro.Data
{
    public class Inventory : System.Collections.Generic.List<Fenratro.Data.InventoryEx>
    {
        public void Add(InventoryEx item, int count) { }
        public void Remove(InventoryEx item, int count) { }
        public int CheckCount(List<InventoryEx> items) { return default; }
    }
}
