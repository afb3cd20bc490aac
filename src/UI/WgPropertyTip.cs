using UnityEngine;

namespace Fenratro.UI
{
    public class WgPropertyTip : UnityEngine.MonoBehaviour
    {
        protected virtual void Start() { }
        public virtual void UpdtaeView(params object[] data) { }
        protected void SetCell(Sprite icon, string name, string value) { }
        protected void DisableCell() { }
    }
}
