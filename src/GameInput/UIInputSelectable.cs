using UnityEngine;
using Fenratro.UI;

namespace Fenratro.GameInput
{
    public class UIInputSelectable
    {
        public void SetCurrent(object current) { }
        public void SetInputButton(GameObject button) { }
        public void SetInputButton(UIButton button) { }
        public void SetCurrentInputNavigation(UIButton button) { }
    }
}
