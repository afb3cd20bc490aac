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
                case string item:
                    text.text = item;
                    break;
            }

            switch (datas[2])
            {
                case bool item:
                    newIcon.SetActive(item);
                    break;
            }

            switch (datas[3])
            {
                case bool item:
                    SelectedImage.gameObject.SetActive(item);
                    break;
            }



        }

        public override void ScrollCellReturn()
        {
            if (itemImage != null)
                itemImage.gameObject.SetActive(false);
            base.ScrollCellReturn();
        }
    }
}
