using FileHelpers;
using UnityEngine;
using Fenratro.Resource;

namespace Fenratro.Data
{
    /// <summary>An item's definition row; the rows of its subclasses' tables are found through it too.</summary>
    public class InventoryItem : Fenratro.Data.Item, IAfterItemParse
    {
        [FieldOrder(10), DisplayName("名稱")]
        public string Name { get; set; }

        [FieldOrder(15), DisplayName("說明")]
        public string Description { get; set; }

        [FieldOrder(20), DisplayName("分類")]
        public InventoryType Type { get; set; }

        [FieldOrder(25), DisplayName("品質")]
        public InventoryLevel Level { get; set; }

        [FieldOrder(30), DisplayName("圖示")]
        public string IconPath { get; set; }

        [FieldOrder(35), DisplayName("買價")]
        public int BuyPrice { get; set; }

        [FieldOrder(40), DisplayName("賣價")]
        public int SellPrice { get; set; }

        [FieldOrder(45), DisplayName("補貨時間")]
        public int ReplenishHours { get; set; }

        public Sprite Icon { get; set; }

        /// <summary>The category of Type (Type itself when it is one).</summary>
        public InventoryType ParentType => (int)Type < 100 ? Type : (InventoryType)((int)Type / 100);

        public virtual void OnAfterItemParse(IResourceProvider res, IDataProvider data)
        {
            if (Icon == null && res != null && !string.IsNullOrEmpty(IconPath))
                Icon = res.Load<Sprite>(IconPath);
        }
    }
}
