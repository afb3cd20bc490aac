using UnityEngine.Events;

namespace Fenratro.UI
{
    public class WgButton : UnityEngine.MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnDestroy() { }
        public ConfirmButton Confrim;
        public UnityEvent SelectEvent;
        public UnityEvent DeselectEvent;
        public bool Interactable { get; set; }
    }
}
