using System.Collections.Generic;
using Fenratro.GameInput;

namespace Fenratro.UI
{
    public class UIOverlay : Fenratro.UI.UIForm
    {
        public T CreateWidget<T>(T prefab) where T : UnityEngine.Object { return default; }
        public void Init(List<UIInputSelectable> inputs) { }
    }
}
