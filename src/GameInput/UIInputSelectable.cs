using System;
using System.Collections.Generic;
using UnityEngine;
using Fenratro.UI;

namespace Fenratro.GameInput
{
    /// <summary>A navigation group: the buttons that pad/keyboard input moves between, and the one selected now.</summary>
    public class UIInputSelectable
    {
        readonly List<GameObject> buttons = new List<GameObject>();

        public IReadOnlyList<GameObject> Buttons => buttons;

        public object Current { get; private set; }

        /// <summary>Raised when something of this group becomes the selection.</summary>
        public event Action Entered;

        public void SetCurrent(object current)
        {
            Current = current;
            if (current != null)
                Entered?.Invoke();
        }

        public void SetInputButton(GameObject button)
        {
            if (button != null && !buttons.Contains(button))
                buttons.Add(button);
        }

        public void SetInputButton(UIButton button)
        {
            SetInputButton(button == null ? null : button.gameObject);
        }

        public void SetCurrentInputNavigation(UIButton button)
        {
            SetCurrent(button == null ? null : button.gameObject);
        }
    }
}
