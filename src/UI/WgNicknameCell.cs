using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// 稱號列表的格子：名稱、新稱號標記、裝備中文字
    /// </summary>
    public class WgNicknameCell : UIScrollCellBase
    {
        [SerializeField]
        private GameObject newIcon;
        [SerializeField]
        private Text equippingText;

        public override void SetCellView(object param)
        {
            object[] data = param as object[];
            if (text != null)
            {
                text.text = data?.Length > 1 ? data[1] as string : string.Empty;
            }
            newIcon?.SetActive(data?.Length > 2 && data[2] is bool isNew && isNew);
            if (equippingText != null)
            {
                equippingText.text = data?.Length > 3 ? data[3] as string : string.Empty;
            }
        }

        public override void ScrollCellReturn()
        {
            base.ScrollCellReturn();
            newIcon?.SetActive(false);
            if (equippingText != null)
            {
                equippingText.text = string.Empty;
            }
        }
    }
}
