using UnityEngine;
using Fenratro.Resource;

namespace Fenratro.Data
{
    public class InventoryItem : Fenratro.Data.Item
    {
        public virtual void OnAfterItemParse(IResourceProvider res, IDataProvider data) { }
        public string Name { get; set; }
        public string Description { get; set; }
        public InventoryLevel Level { get; set; }
        public Sprite Icon { get; set; }
        public int BuyPrice { get; set; }
        public int SellPrice { get; set; }
        public InventoryType ParentType { get; set; }
        public InventoryType Type { get; set; }
    }
}
