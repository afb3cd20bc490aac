using UnityEngine.UI;

namespace Fenratro.UI
{
    public class UIScrollCellBase : UnityEngine.MonoBehaviour
    {
        public virtual void ScrollCellReturn() { }
        public virtual void SetCellView(object param) { }
        public void Select() { }
        public virtual void SetCellView(object a, object b, object c, object d) { }
        protected Text text;
    }
}
