using Fenratro.Data;

namespace Fenratro.UI
{
    public class FilterInventory : System.Collections.Generic.List<Fenratro.Data.InventoryEx>
    {
        public void Add(InventoryEx item, int count) { }
        public void SupplementNull(int onePage, int oneLine) { }
    }
}
