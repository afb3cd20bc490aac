using Fenratro.GameInput;

namespace Fenratro.UI
{
    public class UISelectableWidget : UnityEngine.MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void Start() { }
        protected virtual void OnDestroy() { }
        public virtual void Show() { }
        public UIInputSelectable InputSelectable { get; set; }
    }
}
