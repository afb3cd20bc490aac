using UnityEngine.Events;

namespace Fenratro.UI
{
    public class UIButton : UnityEngine.MonoBehaviour
    {
        public bool Interactable { get; set; }
        public bool NoEffect { get; set; }
        public UnityEvent OnClickEvent;
        public UnityEvent OnDeselectEvent;
        public UnityEvent OnPointerEnterEvent;
        public UnityEvent OnPointerExitEvent;
        public UnityEvent OnSelectEvent;
    }
}
