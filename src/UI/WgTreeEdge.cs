using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// 樹的邊：連線與箭頭，打開(兩端都學會)或未打開
    /// </summary>
    public class WgTreeEdge : MonoBehaviour
    {
        [SerializeField]
        protected Image line;
        [SerializeField]
        protected Image arrow;
        [SerializeField]
        protected Sprite image;
        [SerializeField]
        protected Sprite openImage;

        public virtual void ChangeOpen(bool isOpen)
        {
            SetImage(isOpen ? openImage : image);
        }

        protected void SetImage(Sprite s)
        {
            Image target = line != null ? line : GetComponent<Image>();
            if (target != null)
            {
                target.sprite = s;
            }
        }
    }
}
