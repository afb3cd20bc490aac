using System;

namespace Fenratro.UI
{
    /// <summary>A focusable region of a form; EnterBlock is raised when the selection enters its input group.</summary>
    public class UIBlock : UISelectableWidget
    {
        public event Action EnterBlock;

        protected override void Awake()
        {
            base.Awake();
            InputSelectable.Entered += () => EnterBlock?.Invoke();
        }
    }
}
