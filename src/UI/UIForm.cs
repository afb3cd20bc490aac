using System.Collections.Generic;
using Fenratro.GameInput;

namespace Fenratro.UI
{
    /// <summary>A screen. Its states (its blocks) each have an input group; EnterState makes one the active group.</summary>
    public class UIForm : UIWidget
    {
        readonly Dictionary<int, UIInputSelectable> inputs = new Dictionary<int, UIInputSelectable>();

        public int CurrentState { get; private set; }

        public UIInputSelectable CurrentInput => inputs.TryGetValue(CurrentState, out var input) ? input : null;

        public virtual void Close()
        {
            gameObject.SetActive(false);
        }

        protected void EnterState(int state)
        {
            CurrentState = state;
        }

        protected void SetInput(int state, UIInputSelectable input)
        {
            inputs[state] = input;
        }
    }
}
