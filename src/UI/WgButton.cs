using UnityEngine.Events;

namespace Fenratro.UI
{
    /// <summary>A button with confirm, select and deselect events for mouse and pad.</summary>
    public class WgButton : UIWidget
    {
        public ConfirmButton Confrim = new ConfirmButton();
        public UnityEvent SelectEvent = new UnityEvent();
        public UnityEvent DeselectEvent = new UnityEvent();

        public bool Interactable { get; set; } = true;

        protected virtual void OnDestroy()
        {
            Confrim.DownEvent.RemoveAllListeners();
            SelectEvent.RemoveAllListeners();
            DeselectEvent.RemoveAllListeners();
        }
    }
}
