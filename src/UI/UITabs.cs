using System.Collections.Generic;

namespace Fenratro.UI
{
    public class UITabs : UnityEngine.MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void Tabini() { }
        protected List<WgButton> Tabs;
        protected void OnConfrimDown(WgButton tab, int index) { }
        protected void _Tabini<T>() { }
    }
}
