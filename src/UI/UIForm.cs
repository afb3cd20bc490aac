using Fenratro.GameInput;

namespace Fenratro.UI
{
    public class UIForm : UnityEngine.MonoBehaviour
    {
        protected virtual void Awake() { }
        public virtual void Close() { }
        public virtual void Show() { }
        protected void EnterState(int state) { }
        protected void SetInput(int state, UIInputSelectable input) { }
    }
}
