/*
 * Renders one inventory slot of the scroll list from an InventoryCell data object: sprite, count
 * text, new-item icon and a favorite tint.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class InventoryCell
    {
        public Sprite Sprite { get; set; }
        public string Count { get; set; }
        public string Name { get; set; }
        public bool IsNew { get; set; }
        public bool IsFavorite { get; set; }
    }

    public class WgInventoryCell : UIScrollCellBase
    {
        [SerializeField] protected Image itemImage = null;
        [SerializeField] protected Text itemCount = null;                //道具数量
        [SerializeField] protected GameObject newIcon = null;            //New圖示

        /// <summary>
        /// Anything other than an InventoryCell, including null, hides the image and count so a
        /// reused cell shows as empty.
        /// </summary>
        public override void SetCellView(object param)
        {
            InventoryCell cell = param as InventoryCell;
            if (cell == null)
            {
                itemImage.gameObject.SetActive(false);
                itemCount.gameObject.SetActive(false);
                return;
            }

            //圖案設定
            if (cell.Sprite == null)
                itemImage.gameObject.SetActive(false);
            else
                itemImage.gameObject.SetActive(true);
            // The sprite is assigned even when null, clearing any sprite left from the cell's
            // previous use.
            itemImage.sprite = cell.Sprite;

            //數量設定
            itemCount.gameObject.SetActive(true);
            itemCount.text = cell.Count;

            text.text = string.Empty;

            if (newIcon != null)
                newIcon.SetActive(cell.IsNew);

            // Favorites keep the sprite's own colors through a white tint; all other items are
            // tinted red.
            itemImage.color = cell.IsFavorite ? Color.white : Color.red;
        }
    }
}
