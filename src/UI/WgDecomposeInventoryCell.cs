/*
 * Draws one cell of the decompose inventory list from an object array passed as view data, which
 * holds the icon, the name, a new flag and a selected flag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WgDecomposeInventoryCell : UIScrollCellBase
    {
        [SerializeField]
        private Image itemImage = null;

        [SerializeField]
        private Image SelectedImage = null;

        [SerializeField]
        private GameObject newIcon = null;

        /// <summary>
        /// Expects an array of at least four entries in that order. An entry of any other type,
        /// null included, leaves that part of the cell unchanged. Anything that is not an object
        /// array, such as null, only hides the item image.
        /// </summary>
        public override void SetCellView(object param)
        {
            if (!(param is object[] datas))
            {
                itemImage.gameObject.SetActive(false);
                return;
            }

            switch (datas[0])
            {
                case Sprite sprite:
                    itemImage.overrideSprite = sprite;
                    itemImage.gameObject.SetActive(true);
                    break;
            }

            switch (datas[1])
            {
                case string itemName:
                    text.text = itemName;
                    break;
            }

            switch (datas[2])
            {
                case bool isNew:
                    newIcon.SetActive(isNew);
                    break;
            }

            switch (datas[3])
            {
                case bool isSelected:
                    SelectedImage.gameObject.SetActive(isSelected);
                    break;
            }



        }

        /// <summary>
        /// Hides the icon before the base return logic runs, and skips this when no image is
        /// assigned.
        /// </summary>
        public override void ScrollCellReturn()
        {
            if (itemImage != null)
                itemImage.gameObject.SetActive(false);
            base.ScrollCellReturn();
        }
    }
}
