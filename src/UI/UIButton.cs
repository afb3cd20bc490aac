using UnityEngine.Events;

namespace Fenratro.UI
{
    /// <summary>The older button of WgTabs: click, select and pointer events.</summary>
    public class UIButton : UnityEngine.MonoBehaviour
    {
        public bool Interactable { get; set; } = true;
        public bool NoEffect { get; set; }
        public UnityEvent OnClickEvent = new UnityEvent();
        public UnityEvent OnDeselectEvent = new UnityEvent();
        public UnityEvent OnPointerEnterEvent = new UnityEvent();
        public UnityEvent OnPointerExitEvent = new UnityEvent();
        public UnityEvent OnSelectEvent = new UnityEvent();
    }
}
