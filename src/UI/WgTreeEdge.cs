using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WgTreeEdge : UnityEngine.MonoBehaviour
    {
        public virtual void ChangeOpen(bool isOpen) { }
        protected Image arrow;
        protected Sprite image;
        protected Sprite openImage;
        protected void SetImage(Sprite s) { }
    }
}
