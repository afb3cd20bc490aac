using Fenratro.Data;

namespace Fenratro.UI
{
    /// <summary>The entries a controller shows, one a cell; null is an empty cell.</summary>
    public class FilterInventory : System.Collections.Generic.List<Fenratro.Data.InventoryEx>
    {
        /// <summary>Adds the entry as one cell (its count is the entry's own).</summary>
        public void Add(InventoryEx item, int count)
        {
            Add(item);
        }

        /// <summary>Pads with empty cells to fill at least one page and to complete the last line.</summary>
        public void SupplementNull(int onePage, int oneLine)
        {
            while (Count < onePage || (oneLine > 0 && Count % oneLine != 0))
                Add(null);
        }
    }
}
