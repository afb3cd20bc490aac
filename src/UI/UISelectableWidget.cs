using Fenratro.GameInput;

namespace Fenratro.UI
{
    /// <summary>A widget with its own group of pad/keyboard-selectable buttons.</summary>
    public class UISelectableWidget : UIWidget
    {
        public UIInputSelectable InputSelectable { get; set; }

        protected override void Awake()
        {
            base.Awake();
            if (InputSelectable == null)
                InputSelectable = new UIInputSelectable();
        }

        protected virtual void Start() { }

        protected virtual void OnDestroy() { }
    }
}
